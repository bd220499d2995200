namespace antilunchbox
{
	/* PT-BR: Os três tipos possíveis para uma reprodução de som. */
	/* EN-US: The three possible types for a sound reproduction */
	public enum ClipType
	{
		/// <summary>
		/// Selects where the clip comes from: a direct AudioClip, the SoundManager's group, or the
		/// group shared with the controller. AudioClip is 0 and therefore the default.
		/// </summary>
		AudioClip,			/* PT-BR: Um som da classe AudioClip da Unity. */
                        	/* EN-US: A instance of the Unity's AudioClip class. */

		
		ClipFromSoundManager,/* PT-BR: Um dos sons do SoundGroup pertencente ao SoundManager. */
                       	   	/* EN-US: One of the sounds present in SoundGroup hold by SoundManageer. */
	
		ClipFromGroup,	   	/* PT-BR: Um som pertencente ao mesmo GameObject que o executa. */
                        	/* EN-US: A sound from the group sharing with the controller it's own sound group. */
	}
}
