/*
 * Rotates through numbered review texts in the KING localization section. The position is kept in
 * save data so the rotation continues across sessions.
 */
using UnityEngine;

namespace peldador.MedievalToyWars
{
    public static class ReviewTextProvider
    {
        #region Constants
        private const string REVIEW_TEXT_LOCALIZED_KEY_FORMAT = "REVIEW_TEXT_{0}";
        #endregion

        #region Private Variables
        private static int sActualIndex;
        #endregion

        #region Constructors
        static ReviewTextProvider()
        {
            sActualIndex = SaveManagerAdditions.GetActualIndexOfReviewText();
        }
        #endregion
        
        #region Private methods
        private static string GetReviewTextKey(int index)
        {
            // The stored index is zero-based while the keys are one-based, so index 0 gives
            // REVIEW_TEXT_1.
            string text = string.Format(REVIEW_TEXT_LOCALIZED_KEY_FORMAT, (index + 1));
            return text;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Returns a review text from localization file if exists any left, otherwise reset the text index count.
        /// </summary>
        public static string GetReviewText()
        {
            string actualText = GetReviewTextKey(sActualIndex);

            string text = Utils.LocalizationManager.GetText("KING", actualText);

            sActualIndex++;
            // After reading, the index moves on and wraps to 0 when the next key is missing. With
            // REVIEW_TEXT_1 to 3 defined, index 2 returns text 3 and saves 0.
            string nextText = GetReviewTextKey(sActualIndex);
            if (!Utils.LocalizationManager.ContainsKey("KING", nextText))
                sActualIndex = 0;
            
            SaveManagerAdditions.SetActualIndexOfReviewText(sActualIndex);
            return text;
        }
        #endregion
    }
}
