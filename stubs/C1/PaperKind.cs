// Stand-in for ComponentOne's C1.WPF.Pdf.PaperKind: the paper a C1PdfDocument's pages have.
namespace C1.WPF.Pdf
{
    public enum PaperKind
    {
        Letter,
        Tabloid
    }
}
