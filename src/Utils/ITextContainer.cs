namespace peldador.Utils
{
	/// <summary>
	/// Represents a generic contract for a text container.
	/// </summary>
    public interface ITextContainer
    {
		/// <summary>
		/// Gets or sets the text available and stored in this container.
		/// </summary>
		/// <value>The text.</value>
        string Text { get; set; }
    }
}
