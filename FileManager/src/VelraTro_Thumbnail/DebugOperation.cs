/*
 * Holds one regular-expression keyword constant, anchored at the start of input.
 */
namespace VelraTro_Thumbnail
{
    public class DebugOperation
    {
        // 開発時のキー、正規表現で"^devvip"、"^DeVViP"等を引数にセットすれば動作
        public const string Keyword_Dev = @"^devvip";

    }
}
