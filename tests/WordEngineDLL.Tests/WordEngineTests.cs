/*
 * Drives WordEngine directly, without the database or the factory, against a small template built
 * here with $name$ markers in its body, header and footer. One test runs the stream export, which
 * fills the markers from repDic and adds the tables. The other runs open, add, save-as and close
 * in that order and checks that the additions land only in the saved copy. Results are read back
 * with the Open XML SDK.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Xunit;
using static WordEngineDLL.Tests.TestSupport;

namespace WordEngineDLL.Tests
{
    public class WordEngineTests
    {
        private static string CreateTemplate()
        {
            string path = Path.Combine(OutputRoot, NewId() + ".docx");
            using (var doc = WordprocessingDocument.Create(path, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                var main = doc.AddMainDocumentPart();
                // Each marker sits whole inside one Text element. The repDic keys leave out the
                // dollar signs.
                main.Document = new Document(new Body(new Paragraph(new Run(new Text("正文 $body$")))));
                main.AddNewPart<HeaderPart>().Header = new Header(new Paragraph(new Run(new Text("页眉 $head$"))));
                main.AddNewPart<FooterPart>().Footer = new Footer(new Paragraph(new Run(new Text("页脚 $foot$"))));
            }
            return path;
        }

        [Fact]
        public void StreamExportReplacesMarkersInBodyHeaderAndFooterBesideTables()
        {
            var source = new WordDataSource
            {
                sourcePath = CreateTemplate(),
                targetPath = Path.Combine(OutputRoot, NewId() + ".docx"),
                tableDataSource = new List<CellDataSource[,]>
                {
                    new CellDataSource[,] { { new CellDataSource { CellValType = CellValType.Text, CellValue = "格", CellWidth = "2000", RowHeight = 500 } } }
                }
            };
            // The value holds & and <, so the check shows the text is written as literal
            // characters rather than as markup.
            source.repDic.Add("body", "B&<1>");
            source.repDic.Add("head", "H1");
            source.repDic.Add("foot", "F1");

            new WordEngine(source).Export(true);

            using (var doc = WordprocessingDocument.Open(source.targetPath, false))
            {
                var main = doc.MainDocumentPart;
                Assert.Equal("正文 B&<1>", main.Document.Body.Elements<Paragraph>().First().InnerText);
                Assert.Equal("格", main.Document.Body.Elements<Table>().Single().InnerText);
                Assert.Equal("页眉 H1", main.HeaderParts.Single().Header.InnerText);
                Assert.Equal("页脚 F1", main.FooterParts.Single().Footer.InnerText);
            }
        }

        [Fact]
        public void OpenThenSaveAsWritesAdditionsToTheOtherFileOnly()
        {
            string first = CreateTemplate();
            string other = Path.Combine(OutputRoot, NewId() + ".docx");
            string picture = Path.Combine(OutputRoot, NewId() + ".jpg");
            File.WriteAllBytes(picture, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });

            // An empty WordDataSource is enough here because Open supplies the document.
            var engine = new WordEngine(new WordDataSource());
            engine.Open(first);
            engine.AddText("追加文字");
            engine.AddNewPage();
            // The first argument is null and the size is 40 by 30. The picture lands in its own
            // paragraph after the page break.
            engine.InsertPicture(null, picture, 40, 30);
            engine.SaveAs(other);
            engine.Close();

            using (var doc = WordprocessingDocument.Open(other, false))
            {
                // Takes the last three body paragraphs in document order: the added text, the page
                // break, then the picture.
                var last = doc.MainDocumentPart.Document.Body.Elements<Paragraph>().Reverse().Take(3).Reverse().ToList();
                Assert.Equal("追加文字", last[0].InnerText);
                Assert.Equal(BreakValues.Page, last[1].Descendants<Break>().Single().Type.Value);
                var blip = last[2].Descendants<DocumentFormat.OpenXml.Drawing.Blip>().Single();
                // The embedded part holds the four bytes written above, so the picture is stored
                // as given.
                Assert.Equal(4, doc.MainDocumentPart.GetPartById(blip.Embed).GetStream().Length);
            }
            using (var doc = WordprocessingDocument.Open(first, false))
            {
                // After SaveAs to another path and Close, the template opened first still has
                // neither the text nor an image part.
                Assert.DoesNotContain("追加文字", doc.MainDocumentPart.Document.Body.InnerText);
                Assert.Empty(doc.MainDocumentPart.ImageParts);
            }
        }
    }
}
