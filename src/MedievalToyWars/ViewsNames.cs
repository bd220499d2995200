/*
 * Names for the game's views, covering map, gameplay HUD, pause, settings, store, popups,
 * tutorials, rewards, king chat and credits.
 */
namespace peldador.MedievalToyWars
{
	public enum ViewsNames
	{
		GuiMapView,
		HudGameplayView,
		PauseView,
		SettingsView,
		StoreView,
		PopupView,
		TutorialView,
		DiamondRewardView,
		ChapterUnlockView,
		MineUnlockView,
		ConsumableAdvertisingView,
		KingChatView,
		VideoOfferView,
		VideoRewardView,
		ChapterCompletedView,
		ChapterAdvertisingView,
		SkinUnlockView,
		KingChatWithImageView,
		CreditsView
	}
}
