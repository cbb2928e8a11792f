/*
 * Returns the update-prompt text for a language index: 0 English, 1 Traditional Chinese, 2
 * Japanese, 3 Korean, 4 German. CheckForUpdate passes the index from UISettings.languageType.
 */
using System;

namespace AI_Image_Enalrger_Win.Helper
{
    public class LangHelper
    {
        internal static string FindNewVersion(int languageType)
        {
            string value = "";

            switch (languageType)
            {
                case 0:
                    value = "Find new version, do you want to update AI Image Enlarger?";
                    break;

                case 1:
                    value = "發現新版本。是否需要升級AI Image Enlarger？";
                    break;

                case 2:
                    value = "新しいバージョン発見！AI Image Enlargerをバージョンアップしますか？";
                    break;

                case 3:
                    value = "새 버전을 찾으세요, AI Image Enlarger를 업데이트하시겠습니까?";

                    break;
                case 4:
                    value = "Suchen Sie eine neue Version, möchten Sie AI Image Enlarger aktualisieren?";

                    break;
                  // Repeats the case 0 text, so negative or unknown indexes still get an English
                  // prompt.
                  default:
                    value = "Find new version, do you want to update AI Image Enlarger?";

                    break;
            }
           
            return value;
        }
    }

   
}
