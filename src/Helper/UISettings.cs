namespace AI_Image_Enalrger_Win.Helper
{
    public class UISettings
    {
        /// <summary>
        /// Language of the update prompt, as LangHelper.FindNewVersion takes it: 0 English (the
        /// default), 1 Traditional Chinese, 2 Japanese, 3 Korean, 4 German. Holds for the run.
        /// </summary>
        internal static int languageType { get; set; }
    }
}
