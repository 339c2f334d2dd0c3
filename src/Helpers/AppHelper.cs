/*
 * Reads and writes the last update check date kept in the ';'-separated key=value application
 * properties string. SaveLastUpdateCheck stamps the current time into AppDataConstants, rewrites
 * all four properties in a fixed order, then reads the stored text back through
 * GetLastUpdateCheck. Both methods return either an MM/dd/yyyy date or the placeholder "____".
 */
using LANVETEC.Common.Constant;
using LANVETEC.Service.FileOperation;
using System;
using System.Threading.Tasks;

namespace LANVETEC.Helpers
{
    public class AppHelper
    {
        public static async Task<string> GetLastUpdateCheck()
        {
            try
            {
                var getAppProperties = await FileHandlingService.GetApplicationProperty();
                if (getAppProperties == null) return "____";

                // The date is taken from the fourth ';' segment, "LastUpdateCheckDate=<date>", as
                // the text after its '='. The Contains check only asks whether the key appears
                // anywhere, so the date must still sit at index 3. A date equal to
                // DateTime.MinValue also gives the placeholder.
                return getAppProperties.Contains("LastUpdateCheckDate") ? Convert.ToDateTime(getAppProperties.Split(';')[3].Split('=')[1]) 
                                                                                                                                        == DateTime.MinValue ? "____" : Convert.ToDateTime(getAppProperties.Split(';')[3].Split('=')[1]).ToString("MM/dd/yyyy") : "____";
            }
            catch (Exception)
            {
                // These inputs all end here as the placeholder: fewer than four segments, a
                // segment with no '=', or text that Convert.ToDateTime cannot parse.
                return "____";
            }
        }
        public static async Task<string> SaveLastUpdateCheck()
        {
            AppDataConstants.LastUpdateCheckDateProperty = DateTime.Now;
         
            // DateTime's default ToString writes the date, and Convert.ToDateTime reads it back,
            // both in the current culture.
            var saveAppProp = await FileHandlingService.SaveApplicationProperty(string.Concat("IsTermsAndConditionChecked=", AppDataConstants.IsTermsAndConditionCheckedProperty.ToString(),
                                                                                                                                                                      ";IsUserGuideShow=", AppDataConstants.IsUserGuideShowProperty.ToString(),
                                                                                                                                                                      ";IsConnectionGuideShow=", AppDataConstants.IsConnectionGuideShowProperty.ToString(),
                                                                                                                                                                      ";LastUpdateCheckDate=", AppDataConstants.LastUpdateCheckDateProperty));

            return await GetLastUpdateCheck();
        }
    }
}
