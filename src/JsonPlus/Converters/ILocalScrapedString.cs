/*
 * A string with a tag-and-key and English text, and a flag for whether it is worth scraping.
 */
namespace SeltaVel.Core.JsonPlus.Converters
{
    public interface ILocalScrapedString
    {
        string TagAndKey { get; set; }
        string ScrapableEnglish { get; set; }
        bool WorthScraping { get; }
    }
}
