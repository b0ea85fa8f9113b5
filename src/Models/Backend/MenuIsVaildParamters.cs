/*
 * Pairs a language id with a location string, with no logic.
 */
namespace ClientCMS.Business.Models.Backend
{
    public class MenuIsVaildParamters
    {
        public int LanguageId { get; set; }
        public string Location { get; set; }
    }
}
