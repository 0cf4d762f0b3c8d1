namespace PriviNor.ImageAnnotation
{
    /// <summary>
    /// SolranexUIUtil imports this namespace but uses nothing from it. A namespace reaches the
    /// program only through a type in it, so this class is here to keep the namespace.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
