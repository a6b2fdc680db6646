/*
 * Fills a Word template with generated tables and marker values. Export copies the template to a
 * target path and opens the copy. It then appends one table for each cell grid in the data source,
 * replaces "$key$" markers in the body, headers and footers, and closes the package. The fields
 * set by Open hold the package and its streams; every other method uses them and Close releases
 * them, so Open must come first and Close last. The OpenStream flag chooses both how the copy is
 * opened and how markers are replaced: either by rewriting each part's raw XML or by editing each
 * Text element in the loaded tree.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;
using WordEngineDLL.Utils;
using DocumentFormat.OpenXml.CustomProperties;
using DocumentFormat.OpenXml.VariantTypes;

namespace WordEngineDLL
{
    public class WordEngine
    {
        /// <summary>
        /// The open package that every editing method works on. It is set by either Open overload
        /// and is null until then, so calling another method first throws a NullReferenceException.
        /// </summary>
        private WordprocessingDocument doc;
        /// <summary>
        /// Set to true by both Open overloads and reported by IsOpen.
        /// </summary>
        private bool isOpen;
        /// <summary>
        /// In stream mode this is the file stream behind the package; with the one-argument Open it
        /// is the file that was read. Close closes it after the package.
        /// </summary>
        private Stream stream;
        /// <summary>
        /// Used only by the one-argument Open: the package edits this in-memory copy, so changes
        /// reach no file until SaveAs writes them out.
        /// </summary>
        private MemoryStream mstream;
        /// <summary>
        /// Supplies the template and target paths, the table grids and the marker dictionary that
        /// Export reads.
        /// </summary>
        private WordDataSource dataSource;
        private string strDoc;
        public WordEngine(WordDataSource dataSource_)
        {
            this.dataSource=dataSource_;
        }

        public bool IsOpen()
        {
            return isOpen;
        }

        public void Open(string sourceDoc,string targetDoc, bool OpenStream = false)
        {
            // Overwrites any existing target, so the template itself is never edited and each run
            // starts from a fresh copy.
            File.Copy(sourceDoc, targetDoc,true);

            if (OpenStream)
            {
                // File.Open with only a mode opens the file read-write, which the editable package
                // needs. The stream is kept so that Close can release it.
                stream = File.Open(targetDoc, FileMode.Open);
                doc = WordprocessingDocument.Open(stream, true);
            }
            else
                doc = WordprocessingDocument.Open(targetDoc, true);

            strDoc = targetDoc;
            isOpen = true;
        }

        /// <summary>
        /// Unlike the other overload, this opens an in-memory copy. The file on disk stays as it
        /// was read, edits reach no file until SaveAs is called, and the file stream stays open
        /// until Close.
        /// </summary>
        public void Open(string strDoc_)
        {
            stream = File.Open(strDoc_, FileMode.Open);
            mstream = new MemoryStream();
            stream.CopyTo(mstream);
            doc = WordprocessingDocument.Open(mstream, true);
            strDoc = strDoc_;
            isOpen = true;
        }

        public void SaveAs(string savePath)
        {
            // Writes the current package to savePath and closes that new copy at once so the file
            // is released. The original package stays open, so Close is still needed afterwards.
            doc.SaveAs(savePath).Close();
        }

        /// <summary>
        /// The document is closed before its streams so that its content is flushed into them
        /// first. Any failure is logged and then rethrown.
        /// </summary>
        public void Close()
        {
            try
            {
                doc.Close();

                if (stream != null)
                {
                    stream.Close();
                }

                if (mstream != null)
                {
                    mstream.Close();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Logging("关闭异常", ex.Message);
                throw;
            }
            
        }

        /// <summary>
        /// Appends one unstyled paragraph at the end of the body. The text is set as it is, with
        /// none of the "\r" line-break handling that GetRun does.
        /// </summary>
        public void AddText(string strText)
        {
            doc.MainDocumentPart.Document.Body.Append(
              new Paragraph(
                    new Run(
                        new Text(strText))));
        }
        /// <summary>
        /// 增加新的页面
        /// </summary>
        public void AddNewPage()
        {
            Body body = doc.MainDocumentPart.Document.Body;
            // The page break sits in its own paragraph, so whatever is appended next begins on a
            // new page.
            body.Append(
            new Paragraph(
                new Run(
                    new Break()
                    {
                        Type = BreakValues.Page
                    })));
        }
        /// <summary>
        //添加空行
        /// </summary>
        public void AddNewLine()
        {
            // In Export this adds one more paragraph after the page-break paragraph, before the
            // next table.
            doc.MainDocumentPart.Document.Body
          .AppendChild(new Paragraph())
          .AppendChild(new Run())
          .AppendChild(new Text("\r"));
        }

        /// <summary>
        /// Replaces each "$key$" marker in the raw XML string with its value, escaped for XML. Keys
        /// are processed in dictionary order, so a value that itself contains a later "$key$"
        /// marker is replaced again.
        /// </summary>
        public void DoTheReplace(Dictionary<string, string> dic, ref string text)
        {
            foreach (var kv in dic)
            {
                string marker = $"${kv.Key}$";
                if (text.Contains(marker))
                {
                    text = text.Replace(marker, System.Security.SecurityElement.Escape(kv.Value));
                }
            }
        }

        /// <summary>
        /// Works on one Text element, so a marker is found only when it lies whole inside that
        /// element; a marker split across runs stays as it is. The value is not escaped here
        /// because it is set as element text, and the SDK escapes element text when it writes the
        /// XML.
        /// </summary>
        public void DoTheReplace(Dictionary<string, string> dic, Text text)
        {
            foreach (var kv in dic)
            {
                string marker = $"${kv.Key}$";
                if (text.Text.Contains(kv.Key))
                {
                    text.Text = text.Text.Replace(marker, kv.Value);
                }
            }
        }

        /// <summary>
        /// 替换合同中指定文本
        /// </summary>
        public void ReplaceText(Dictionary<string, string> dic,bool OpenStream = false)
        {
            // With OpenStream, the serialized XML of each part is rewritten. Markers then match
            // anywhere in the part's text, but only where no XML tags fall between their
            // characters. Otherwise every Text element in the loaded trees is edited in place.
            if (OpenStream)
            {
                // The tree holds the tables added since Open: it is saved before the part is read
                // and reloaded after it is written, so Close keeps both the tables and the text.
                doc.MainDocumentPart.Document.Save();
                string str = null;
                using (StreamReader reader = new StreamReader(doc.MainDocumentPart.GetStream()))
                {
                    str = reader.ReadToEnd();
                }

                DoTheReplace(dic, ref str);

                // FileMode.Create truncates the part first, so a shorter result leaves no trailing
                // bytes of the old XML behind.
                using (StreamWriter sw = new StreamWriter(doc.MainDocumentPart.GetStream(FileMode.Create)))
                {
                    sw.Write(str);
                }
                doc.MainDocumentPart.Document.Reload();

                // Header and footer parts are rewritten the same way as the main part, but without
                // the save and reload.
                foreach (var headerPart in doc.MainDocumentPart.HeaderParts)
                {
                    using (StreamReader reader = new StreamReader(headerPart.GetStream()))
                    {
                        str = reader.ReadToEnd();
                    }

                    DoTheReplace(dic, ref str);

                    using (StreamWriter sw = new StreamWriter(headerPart.GetStream(FileMode.Create)))
                    {
                        sw.Write(str);
                    }
                }

                foreach (var footerPart in doc.MainDocumentPart.FooterParts)
                {
                    using (StreamReader reader = new StreamReader(footerPart.GetStream()))
                    {
                        str = reader.ReadToEnd();
                    }

                    DoTheReplace(dic, ref str);

                    using (StreamWriter sw = new StreamWriter(footerPart.GetStream(FileMode.Create)))
                    {
                        sw.Write(str);
                    }
                }
            }
            else
            {
                // Setting the Text property changes only an element's content and not the tree's
                // shape, so editing while enumerating the lazy Descendants sequence does not
                // disturb the enumeration.
                var texts = doc.MainDocumentPart.Document.Descendants<Text>();
                foreach (var t in texts)
                {
                    DoTheReplace(dic, t);
                }

                foreach (var headerPart in doc.MainDocumentPart.HeaderParts)
                {
                    foreach (var t in headerPart.Header.Descendants<Text>())
                    {
                        DoTheReplace(dic, t);
                    }
                }

                foreach (var footerPart in doc.MainDocumentPart.FooterParts)
                {
                    foreach (var t in footerPart.Footer.Descendants<Text>())
                    {
                        DoTheReplace(dic, t);
                    }
                }
            }
        }
        /// <summary>
        /// 插入Base64图片
        /// </summary>
        public void InsertBase64Picture(TableCell cell, string strBase64,int width, int height)
        {
            MainDocumentPart mainPart = doc.MainDocumentPart;
            // The string is decoded before any image part is added, so invalid Base64 throws
            // FormatException and leaves the package unchanged.
            using (var memStream = new MemoryStream(Convert.FromBase64String(strBase64)))
            {
                // The part is declared as JPEG whatever format the decoded bytes are in.
                ImagePart imagePart = mainPart.AddImagePart(ImagePartType.Jpeg);

                imagePart.FeedData(memStream);

                AddImage(cell, mainPart.GetIdOfPart(imagePart), width, height);
            }
        }

        /// <summary>
        /// 插入图片
        /// </summary>
        public void InsertPicture(TableCell cell, string fileName, int width, int height)
        {
            MainDocumentPart mainPart = doc.MainDocumentPart;
            ImagePart imagePart = mainPart.AddImagePart(ImagePartType.Jpeg);
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                imagePart.FeedData(stream);
            }

            // The relationship id returned here is what links the drawing's blip to the image data
            // just stored.
            AddImage(cell, mainPart.GetIdOfPart(imagePart), width, height);
        }

        private void AddImage(TableCell cell, string relationshipId, int width, int height)
        {
            // Converts pixels to EMUs. There are 914400 EMUs per inch, and at 96 pixels per inch
            // that gives 9525 per pixel, so a width of 100 becomes 952500.
            long wide = width * 9525;
            long high = height * 9525;
            // Builds an inline picture. The same wide and high values go into both the inline
            // extent and the shape transform, so the space reserved for the picture and the drawn
            // size agree.
            var element =
                 new Drawing(
                     new DW.Inline(
                         new DW.Extent() { Cx = wide, Cy = high },
                         new DW.EffectExtent()
                         {
                             LeftEdge = 0L,
                             TopEdge = 0L,
                             RightEdge = 0L,
                             BottomEdge = 0L
                         },
                         new DW.DocProperties()
                         {
                             Id = 1U,
                             Name = "Picture 1"
                         },
                         new DW.NonVisualGraphicFrameDrawingProperties(
                             new A.GraphicFrameLocks() { NoChangeAspect = true }),
                         new A.Graphic(
                             new A.GraphicData(
                                 new PIC.Picture(
                                     new PIC.NonVisualPictureProperties(
                                         new PIC.NonVisualDrawingProperties()
                                         {
                                             Id = 0U,
                                             Name = "New Bitmap Image.jpg"
                                         },
                                         new PIC.NonVisualPictureDrawingProperties()),
                                     new PIC.BlipFill(
                                     new A.Blip(
                                           new A.BlipExtensionList(
                                               new A.BlipExtension()
                                               {
                                                   Uri = "{28A0092B-C50C-407E-A947-70E740481C1C}"
                                               })
                                        )
                                     {
                                           // Embed ties the blip to the image part through the id
                                           // from GetIdOfPart. Without the matching id the picture
                                           // has no image data to show.
                                           Embed = relationshipId,
                                           CompressionState =
                                           A.BlipCompressionValues.Print
                                     },
                                     new A.Stretch(
                                         new A.FillRectangle())),
                                     new PIC.ShapeProperties(
                                     new A.Transform2D(
                                         new A.Offset() { X = 0L, Y = 0L },
                                         new A.Extents()
                                         {
                                             Cx = wide,
                                             Cy = high
                                         }),
                                     new A.PresetGeometry(
                                         new A.AdjustValueList()
                                     )
                                     { Preset = A.ShapeTypeValues.Rectangle }))
                             )
                             { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" })
            )
                 {
                     DistanceFromTop = 0U,
                     DistanceFromBottom = 0U,
                     DistanceFromLeft = 0U,
                     DistanceFromRight = 0U,
                     EditId = "50D07946"
                 });

            // With no cell, the picture goes at the end of the body; otherwise it becomes a new
            // paragraph after the cell's existing content.
            if (cell == null)
            {
                doc.MainDocumentPart.Document.Body.AppendChild(new Paragraph(new Run(element)));
            }
            else
            {
                cell.AppendChild(new Paragraph(new Run(element)));
            }

        }
        

        /// <summary>
        /// Builds one run from text in which "\r" marks line breaks: "a\rb" gives Text a, Break,
        /// Text b, and a trailing "\r" yields a final empty Text. A "\r\n" pair leaves the "\n" at
        /// the start of the next piece, and a null text throws at Contains.
        /// </summary>
        private Run GetRun(string text)
        {
            Run run = new Run();
            if (text.Contains("\r"))
            {
                //多行
                string[] strs = text.Split(new[] { "\r" }, StringSplitOptions.None);
                int nLength = strs.Length;
                for (int i = 0; i < nLength; i++)
                {
                    run.AppendChild(new Text(strs[i]));
                    if (i != nLength - 1)
                    {
                        run.AppendChild(new Break());
                    }
                }
            }
            else
            {
                //单行
                run.AppendChild(new Text(text));
            }
            return run;
        }

        /// <summary>
        /// Turns a row-by-column grid into one table appended to the body. Dimension 0 is rows and
        /// dimension 1 is columns, so a [2,3] grid gives two rows of three cells. Each cell gets
        /// thick borders, centred vertical alignment and its own width, plus content that depends
        /// on its value type.
        /// </summary>
        private void CreateMergeTable(CellDataSource[,] cellDataSource)
        {
            //创建一个表格
            Table table = new Table();

            int rowCount = cellDataSource.GetLength(0);
            int colCount = cellDataSource.GetLength(1);
            for (int j = 0; j < rowCount; j++)
            {
                TableRow tableRow = new TableRow();

                tableRow.TableRowProperties = new TableRowProperties();
                // The row height comes only from the first cell of each row and is exact, so
                // RowHeight on other columns has no effect. Convert.ToUInt32 throws if the value
                // cannot be converted to an unsigned number.
                TableRowHeight tableRowHeight = new TableRowHeight()
                {
                    Val = Convert.ToUInt32(cellDataSource[j, 0].RowHeight),
                    HeightType = HeightRuleValues.Exact,
                };
                tableRow.TableRowProperties.Append(tableRowHeight);

                for (int i = 0; i < colCount; i++)
                {
                    var source = cellDataSource[j, i];

                    TableCell tableCell = new TableCell();

                    tableCell.TableCellProperties = new TableCellProperties();
                    tableCell.TableCellProperties.TableCellBorders = new TableCellBorders(
                        new TopBorder() { Val = new EnumValue<BorderValues>(BorderValues.Thick), Size = 1 },
                        new BottomBorder() { Val = new EnumValue<BorderValues>(BorderValues.Thick), Size = 1 },
                        new LeftBorder() { Val = new EnumValue<BorderValues>(BorderValues.Thick), Size = 1 },
                        new RightBorder() { Val = new EnumValue<BorderValues>(BorderValues.Thick), Size = 1 },
                        new InsideHorizontalBorder() { Val = new EnumValue<BorderValues>(BorderValues.Thick), Size = 1 },
                        new InsideVerticalBorder() { Val = new EnumValue<BorderValues>(BorderValues.Thick), Size = 1 });
                    tableCell.TableCellProperties.TableCellVerticalAlignment = new TableCellVerticalAlignment()
                    {
                        Val = TableVerticalAlignmentValues.Center
                    };
                    // Dxa widths are in twentieths of a point, so a width of 1440 is one inch.
                    tableCell.TableCellProperties.TableCellWidth = new TableCellWidth()
                    {
                        Type = TableWidthUnitValues.Dxa,
                        Width = source.CellWidth
                    };

                    // A cell gets at most one merge mark. A Restart cell starts a merged range,
                    // and the Continue cells after it, to the right or below, join that range.
                    // Merge types not listed get no mark. Continue cells still receive their own
                    // content below.
                    switch (source.CellMergeType)
                    {
                        case CellMergeType.HorizontalRestart:
                            tableCell.TableCellProperties.HorizontalMerge = new HorizontalMerge()
                            {
                                Val = MergedCellValues.Restart
                            };
                            break;
                        case CellMergeType.HorizontalContinue:
                            tableCell.TableCellProperties.HorizontalMerge = new HorizontalMerge()
                            {
                                Val = MergedCellValues.Continue
                            };
                            break;
                        case CellMergeType.VerticalRestart:
                            tableCell.TableCellProperties.VerticalMerge = new VerticalMerge()
                            {
                                Val = MergedCellValues.Restart
                            };
                            break;
                        case CellMergeType.VerticalContinue:
                            tableCell.TableCellProperties.VerticalMerge = new VerticalMerge()
                            {
                                Val = MergedCellValues.Continue
                            };
                            break;
                    }
                    switch (source.CellValType)
                    {
                        case CellValType.Image:
                            // A missing image file is not an error; the cell just gets an empty
                            // paragraph, because a table cell must contain a paragraph to be
                            // valid.
                            if (File.Exists(source.CellValue))
                            {
                                InsertPicture(tableCell,source.CellValue,source.CellImgWidth, source.CellImgHeight);
                            }
                            else
                            {
                                tableCell.AppendChild(new Paragraph(new Run(new Text())));
                            }
                            break;

                        case CellValType.Base64:
                            if (!string.IsNullOrEmpty(source.CellValue))
                            {
                                InsertBase64Picture(tableCell, source.CellValue, source.CellImgWidth, source.CellImgHeight);
                            }
                            else
                            {
                                tableCell.AppendChild(new Paragraph(new Run(new Text())));
                            }
                            break;
                        case CellValType.Header:
                            // Header cells get a fill only when a colour is given. The Clear
                            // pattern with an auto colour shows just the fill colour.
                            if (!string.IsNullOrEmpty(source.CellBackgroudColor))
                            {
                                var shading = new Shading() { Color = "auto", Fill = source.CellBackgroudColor, Val = ShadingPatternValues.Clear };
                                tableCell.TableCellProperties.Append(shading);
                            }
                            Run run = GetRun(source.CellValue);
                            // FontSize is given in half-points, so "24" means 12 pt.
                            if (!string.IsNullOrEmpty(source.FontSize))
                            {
                                run.RunProperties = new RunProperties();
                                run.RunProperties.Append(new FontSize() { Val = source.FontSize });
                            }
                            // Run properties are created here when no font size was set, so that
                            // Bold can be appended in every case.
                            if (run.RunProperties == null)
                            {
                                run.RunProperties = new RunProperties();
                            }
                            run.RunProperties.Append(new Bold());
                            Paragraph paragraph = new Paragraph(run);
                            paragraph.ParagraphProperties = new ParagraphProperties();
                            paragraph.ParagraphProperties.Justification = new Justification();
                            paragraph.ParagraphProperties.Justification.Val = JustificationValues.Center;
                            tableCell.AppendChild(paragraph);
                            break;
                        case CellValType.Text:
                            // Text cells are built like header cells except that they get no
                            // shading and are not bold.
                            Run run1 = GetRun(source.CellValue);
                            if (!string.IsNullOrEmpty(source.FontSize))
                            {
                                run1.RunProperties = new RunProperties();
                                run1.RunProperties.Append(new FontSize() { Val = source.FontSize });
                            }
                            Paragraph paragraph1 = new Paragraph(run1);
                            paragraph1.ParagraphProperties = new ParagraphProperties();
                            paragraph1.ParagraphProperties.Justification = new Justification();
                            paragraph1.ParagraphProperties.Justification.Val = JustificationValues.Center;
                            tableCell.AppendChild(paragraph1);
                            break;
                        case CellValType.None:
                            tableCell.AppendChild(new Paragraph(new Run(new Text())));
                            break;
                    }
                    tableRow.AppendChild(tableCell);
                }
                table.AppendChild(tableRow);

            }

            // The finished table goes after everything already in the body, so the tables come out
            // in the order of the data source.
            doc.MainDocumentPart.Document.Body.Append(table);
        }

        /// <summary>
        /// Copies the template, appends every table with a page break and an empty line between
        /// them but not after the last one, then replaces the markers and closes the document, also
        /// when a step throws. The replace runs after the tables are added, so markers inside cell
        /// text are also replaced. With no tables, only the replace is done.
        /// </summary>
        public void Export(bool OpenStream = false)
        {
            // Open is outside the try, so if copying or opening fails, Close is not called on a
            // document that never opened.
            Open(dataSource.sourcePath, dataSource.targetPath, OpenStream);

            try
            {
                int dataCount = dataSource.tableDataSource.Count;
                for (int index = 0; index < dataSource.tableDataSource.Count; index++)
                {
                    CreateMergeTable(dataSource.tableDataSource[index]);

                    // With three tables, the break and blank paragraph follow tables 0 and 1 only,
                    // so no empty page trails the last table.
                    if (index != dataCount - 1)
                    {
                        AddNewPage();
                        AddNewLine();
                    }
                }

                // The same OpenStream flag chose how the target was opened, so the replace mode
                // always matches the open mode.
                ReplaceText(dataSource.repDic, OpenStream);
            }
            finally
            {
                Close();
            }
        }

    }
}
