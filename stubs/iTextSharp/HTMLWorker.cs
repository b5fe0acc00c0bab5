// Stand-in: the package "iTextSharp" (which names this class HTMLWorker) is not served;
// iTextSharp.LGPLv2.Core is, and calls it HtmlWorker. This shim hands on to it.
namespace iTextSharp.text.html.simpleparser
{
    public class HTMLWorker : HtmlWorker
    {
        public HTMLWorker(IDocListener document) : base(document)
        {
        }
    }
}
