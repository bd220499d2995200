/*
 * Builds the analytics stack. A persistent GameObject carries a component whose coroutines run the
 * remote JSON plugin's requests, and that plugin plus a second one go to AnalyticsManager. The
 * endpoint comes from the ANALYTICS_URL environment variable, with a built-in fallback.
 */
using peldador.Analytics;
using peldador.Flurry;
using peldador.NewToyWars.Databases;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace peldador.MedievalToyWars.Analytics
{
	public class AnalyticsInitializer : MonoBehaviour
	{
		public static void Initialize ()
		{
			GameObject bridgeObject = new GameObject( typeof(AnalyticsInitializer).Name );
			DontDestroyOnLoad( bridgeObject );
			AnalyticsInitializer bridge = bridgeObject.AddComponent<AnalyticsInitializer>();

			List<IAnalyticsPlugin> plugins = new List<IAnalyticsPlugin>();
			RemoteJSONPlugin remoteJSONPlugin = new RemoteJSONPlugin( System.Environment.GetEnvironmentVariable( "ANALYTICS_URL" ) ?? "http://analytics-server.example/analytics/",
			                                                          delegate(IEnumerator request)
			{
				// Unity reports a destroyed bridge as null; in that case no request is started and
				// null is returned.
				if( bridge != null )
				{
					return bridge.StartCoroutine( request );
				}
				else
				{
					return null;
				}
			},
			                                                          BundleIdentifierDatabase.Instance.Entries.Version );
			remoteJSONPlugin.OnError += OnError;
			plugins.Add( remoteJSONPlugin );
			
			plugins.Add( new FlurryPlugin( "YOUR_FLURRY_API_KEY", false ) );
			
			AnalyticsManager.Initialize( plugins.ToArray() );
		}

		private static void OnError (string error)
		{

		}
	}
}
