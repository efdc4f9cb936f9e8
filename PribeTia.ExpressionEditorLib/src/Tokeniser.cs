namespace PribeTia.ExpressionEditorLib
{
    /// <summary>
    /// Token type names of the editor. The handler gives series names the type "gname", so no
    /// token has the type SERIE_NAME.
    /// </summary>
    internal static class Tokeniser
    {
        public const string SERIE_NAME = "sname";
    }
}
