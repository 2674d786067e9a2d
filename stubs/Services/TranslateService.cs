// Stand-in for the translation service (another program's; machine translation is not rebuilt):
// it takes the form (text, from, to) and answers the text marked with the target code, "[es] PLAY".
using System.Collections.Specialized;

namespace Services
{
    public static class TranslateService
    {
        internal static string Answer(NameValueCollection form)
        {
            return $"[{form["to"]}] {form["text"]}";
        }
    }
}
