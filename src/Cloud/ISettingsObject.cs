/*
 * Tree of settings nodes: each node enumerates child nodes, is indexed by string key, and reads as
 * int, string, float, double or bool.
 */
using System.Collections.Generic;

namespace peldador.Cloud
{
	public interface ISettingsObject : IEnumerable<ISettingsObject>
	{
	    int GetAsInt();
	    string GetAsString();
	    float GetAsFloat();
	    double GetAsDouble();
	    bool GetAsBool();

	    ISettingsObject this[string key] { get; }
	}
}
