// Stand-in for the Facebook SDK's bundled MiniJSON (Facebook.MiniJSON): hands on to the global MiniJSON stand-in.
namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            return global::MiniJSON.Json.Deserialize(json);
        }
    }
}
