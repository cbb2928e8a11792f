/*
 * Checks static helpers of AppHelper and LangHelper without a server. It covers member-type codes
 * mapped to labels and image-size limits, reading back a saved password that cannot be decrypted,
 * and the update prompt for each language type.
 */
using AI_Image_Enalrger_Win.Helper;
using Xunit;

// AppHelper keeps the account in statics and saved settings, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AI_Image_Enalrger_Win.Tests
{
    public class HelperTests
    {
        /// <summary>
        /// Codes "2" and "3" both map to "Pro Member", and the unknown "9" gives an empty label but
        /// still a 2000 limit. Only "0" gets 1200.
        /// </summary>
        [Fact]
        public void MemberTypesGiveLabelAndImageLimit()
        {
            Assert.Equal("Free Member", AppHelper.GetMemberString("0"));
            Assert.Equal("Premium Member", AppHelper.GetMemberString("1"));
            Assert.Equal("Pro Member", AppHelper.GetMemberString("2"));
            Assert.Equal("Pro Member", AppHelper.GetMemberString("3"));
            Assert.Equal("", AppHelper.GetMemberString("9"));

            Assert.Equal(1200, AppHelper.ImageDimension("0"));
            Assert.Equal(2000, AppHelper.ImageDimension("1"));
            Assert.Equal(2000, AppHelper.ImageDimension("3"));
            Assert.Equal(2000, AppHelper.ImageDimension("9"));
        }

        [Fact]
        public void PasswordThatCannotBeDecryptedReadsBackAsStored()
        {
            // Writes straight into the saved settings that other tests also use. The stored text
            // must come back unchanged, not throw or come back blank.
            Properties.Settings.Default.password = "plain-text";
            AppHelper.InitiateAccountStatus();
            Assert.Equal("plain-text", AppHelper.password);
        }

        [Fact]
        public void UpdatePromptNamesThisProgramAndFallsBackToEnglish()
        {
            for (int languageType = 0; languageType <= 4; languageType++)
            {
                Assert.Contains("AI Image Enlarger", LangHelper.FindNewVersion(languageType));
            }
            // Any type outside 0 to 4, such as 9, falls back to the English prompt.
            Assert.Equal(LangHelper.FindNewVersion(0), LangHelper.FindNewVersion(9));
        }
    }
}
