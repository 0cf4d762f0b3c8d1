namespace PriviNor.CellCount.CellCountAnalysis
{
    /// <summary>
    /// SolranexUIUtil and ImageReportEngine import this namespace but use nothing from it. A
    /// namespace reaches the program only through a type in it, so this class is here to keep
    /// the namespace.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
