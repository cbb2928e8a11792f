/*
 * Holds the fields of a server response's data object as strings; Json.NET fills them by property
 * name.
 */
namespace AI_Image_Enalrger_Win.Helper
{
    public class DataModel
    {
        public string userName { get; set; }
        public string registerType {get;set;}
        public string createDate { get; set; }
        public string token { get; set; }
        public string endDate { get; set; }
        public string downloadCount { get; set; }
    }
}
