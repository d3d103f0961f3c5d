/*
 * Runs a file-driven label print service. Startup reads BaseDirectory, ClientCode and Software
 * from the command line and cleans out old files. One StartUp method then brings up BarTender,
 * NiceLabel or the PrintTag designer and starts seven polling loops on the thread pool. Each loop
 * watches one subfolder of the Interface folder, claims a JSON command by moving it into that
 * folder's work directory under a prefix from Tools.RandomString, deserializes it into a
 * PrintEngineCommand and moves it on to bak or err according to the outcome. Previews, field
 * lists, parameter echoes and keep-alive or startup status are written as files under
 * BaseDirectory. All state is static and shared by the loops, and Startup must run first because
 * every directory getter builds on BaseDirectory and almost every method logs through LogHandler.
 */
using BartenderEngine.Model;
using Newtonsoft.Json;
using NiceLabel.SDK;
using Seagull.BarTender.Print;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Policy;
using System.Threading.Tasks;

namespace PrintEngine.Model
{
    /// <summary>
    /// Every member is static, so the polling tasks started by StartUpBartender, StartUpNicelabel
    /// or StartUpPrintTagDesigner all see one set of fields. Nothing is reset except through the
    /// public setters.
    /// </summary>
    public static  class PrintEngineRuntime
    {
 
        /// <summary>
        /// Backing field for the ZebraEmulator property. It stays null until that property is first
        /// read or explicitly set.
        /// </summary>
        private static ZebraEmulator _ZebraEmulator = null;

        /// <summary>
        /// Diese Methode erstellt eine Vorschau eines Bartender Labels
        /// </summary>
        /// <param name="iPrintEngineCommand"></param>
        /// <param name="iDevice"></param>
        /// <returns></returns>
        public static IF_OUT_CreatePreview CreatePreviewWithBartender(PrintEngineCommand iPrintEngineCommand,
                                                          Device iDevice)
        {

            // Called from HandlePreviewCommands while that loop holds TemplateLock. By then
            // FileNameCommand has been replaced with the prefixed name the file carries in the
            // preview work folder. The result object collects warnings, errors and echoes of the
            // inputs. On the paths that reach the field loop, it is both returned and written as a
            // JSON file next to the preview image, and the calling program reads the outcome from
            // that file.
            string templateFile = iPrintEngineCommand.TemplateFile;
            // One timestamp is taken for the whole call, so the preview image and its JSON result
            // share the same name stem.
            DateTime nowTS = DateTime.Now;
           

            // Work path of the claimed command file. This method, not the polling loop, moves the
            // file to bak or err depending on the outcome. On the branches that only write a log
            // line, the file stays in work.
            string currentCommandFile = PrintEngineRuntime.BaseDirectoryPreviewCommandWork + @"\" + iPrintEngineCommand.FileNameCommand;
            string directoryCommandFileBak = PrintEngineRuntime.BaseDirectoryPreviewCommandBak;
            string directoryCommandFileErr = PrintEngineRuntime.BaseDirectoryPreviewCommandError;

            IF_OUT_CreatePreview  result = new IF_OUT_CreatePreview();

            // Looks the template up in the cache by file name and last-write time, and opens or
            // reopens the file when needed. In Bartender mode this call also sets
            // CurrentBartenderHandler.CurrentBartenderLabelFormat. The check right below and the
            // export further down both read that value, so this call has to come first.
            Template currentTemplate = PrintEngineRuntime.CheckTemplateAlreadyOpen(templateFile);

            // This gate tests the shared handler's document, not currentTemplate; both are filled
            // by the call above. A null here means no BarTender document is available for this
            // file. The method then returns an empty result and writes no JSON file.
            if (PrintEngineRuntime.CurrentBartenderHandler.CurrentBartenderLabelFormat != null)
            {
                if (iPrintEngineCommand.PrintParameter != null)
                {


                    // Built from the interface structure in the command. The same object is echoed
                    // back into result.PrintParameter before the JSON is written.
                    PrintParameter currentPrintParameter = new PrintParameter(iPrintEngineCommand.PrintParameter);

                    if (iPrintEngineCommand.Label != null)
                    {
                        // The statement after this one applies the print parameter and the device
                        // to the shared BarTender handler. It runs before any field value is set,
                        // so page and printer settings are already in place when the preview is
                        // rendered.
                        Label currentLabel = new Label(iPrintEngineCommand.Label);


                        //Parameter setzen
                        PrintEngineRuntime.CurrentBartenderHandler.SetPrintParameter(currentPrintParameter, iDevice);




                        // currentLabel was just constructed and cannot be null, so only the
                        // empty-list case matters here. An empty list is logged as a warning, and
                        // the preview is still made from the values the template already holds.
                        if (currentLabel != null && currentLabel.LabelfieldList.Count == 0)
                        {

                            Model.LogEntry msgStart = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                               "Achtung!! Es sind keine Dynamischen Felder übergeben worden!!");
                            PrintEngineRuntime.LogHandler.AddLogEntry(msgStart);
                        }
                        else
                        {

                        }

                        if (currentLabel != null)
                        {

                            // A null LabelFormat means this template object has no open BarTender
                            // document. One way this happens is a failed open in
                            // AddAndLoadTemplate, which logs the error but still adds the template
                            // to the cache.
                            if (currentTemplate.LabelFormat != null)
                            { 
                            
                              
                                // Values are written into the template's own LabelFormat, while
                                // the export reads the handler's CurrentBartenderLabelFormat. In
                                // Bartender mode CheckTemplateAlreadyOpen fills both from the
                                // document opened for the same file name.
                                foreach (Labelfield item in currentLabel.LabelfieldList)
                                {
                                    try
                                    {
                                        // Entries with an empty name or an empty value are skipped
                                        // without a log line. This path therefore cannot clear a
                                        // field to an empty string; the field keeps its current
                                        // value in the open document.
                                        if (! string.IsNullOrEmpty(item.FieldName) && ! string.IsNullOrEmpty(item.FieldValue))
                                        {
                                            // An unknown field name makes this lookup throw. The
                                            // catch turns that into a log line and a warning on
                                            // result, and the loop continues with the next field.
                                            currentTemplate.LabelFormat.SubStrings[item.FieldName].Value = item.FieldValue;
                                            LogEntry logEntry = new LogEntry(LogEntryTypeEnum.print,
                                                                                 "Feld:" + item.FieldName + " mit Wert:" + item.FieldValue + " wurde gesetzt");
                                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntry);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Model.LogEntry msgStart = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                                                    "Fehler: Feld: <" + item.FieldName + "> nicht in Vorlage gefunden" + Environment.NewLine+ex.Message);
                                        PrintEngineRuntime.LogHandler.AddLogEntry(msgStart);

                                     // Warnings stay on result and are serialized with it in the
                                     // JSON file written at the end of this branch.
                                     result.AddWarning("Warnung: Feld:" + item.FieldName + " nicht in Etikettenvorlagen gefunden",
                                                        "", MessageOriginEnum.Base);

                                    }




                                }

                                string basePath = PrintEngineRuntime.BaseDirectoryPreviewFiles;
                                // Builds the name stem shared by the image and the JSON.
                                // FileNamePart replaces characters that are not allowed in file
                                // names with underscores, and a day_month_year_hour_second stamp
                                // follows. For example, Reference 'A/7' gives 'PrintPreview_A_7_'
                                // plus the stamp. A null Reference gives 'PrintPreview__' plus the
                                // stamp, because C# concatenates null as an empty string.
                                string filePreview = "PrintPreview_"+FileNamePart(iPrintEngineCommand.Reference)+"_"+ nowTS.ToString("dd_MM_yyyy_HH_ss");

                                LogEntry msg = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                              "Vorschau wird erstellet....");
                                PrintEngineRuntime.LogHandler.AddLogEntry(msg);

                                // Only errors already recorded on result block the export. The
                                // steps above this point call only AddWarning.
                                if (!result.ProcessResults.HasErrors)
                                {
                                    string completeFile = filePreview + ".jpg";


                                    int Resolution = 200;

                                    if (iPrintEngineCommand.Resolution > 0)
                                    {
                                        Resolution = iPrintEngineCommand.Resolution;
                                    }
                                    Seagull.BarTender.Print.Resolution resolution = new Seagull.BarTender.Print.Resolution(200);

                                    Messages messages = new Messages();

                                    // Renders the shared document as a 24-bit JPEG on a white
                                    // background into the PrintPreview folder, overwriting any
                                    // file of the same name. The call's return value is not used;
                                    // the branch below decides by messages.HasError.
                                    PrintEngineRuntime.CurrentBartenderHandler.CurrentBartenderLabelFormat.ExportPrintPreviewToFile(basePath, completeFile, Seagull.BarTender.Print.ImageType.JPEG, Seagull.BarTender.Print.ColorDepth.ColorDepth24bit, resolution, Color.White, OverwriteOptions.Overwrite, true, false, out messages);

                                    // Even without an error, any messages are joined into one
                                    // text. That text is logged only if the expected image file
                                    // turns out to be missing.
                                    if (!messages.HasError)
                                    {


                                        string meldungen = "";

                                        foreach (Message message in messages)
                                        {
                                            meldungen = meldungen + message.Text + Environment.NewLine;
                                        }



                                        // The name checked is the stem followed by '1.jpg', not
                                        // the '.jpg' name passed to the export. For example, stem
                                        // 'PrintPreview_A_7_<stamp>' is looked for as
                                        // 'PrintPreview_A_7_<stamp>1.jpg'. This is also the path
                                        // reported in result.Label.
                                        string fileNamePreview = filePreview + "1.jpg";
                                        string fileToPreview = System.IO.Path.Combine(basePath, fileNamePreview);

                                        // Success requires the file to exist on disk, not just an
                                        // error-free export. When the file is absent, an error is
                                        // added to result and the command file is left in the work
                                        // folder.
                                        if (System.IO.File.Exists(fileToPreview))
                                        {


                                          

                                            LogEntry logEntry = new LogEntry(LogEntryTypeEnum.print,
                                                                             "Vorschaudatei wurde erstellt:" + basePath + @"\" + fileNamePreview);
                                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntry);

                                            // This new Label carries only the preview path. Its
                                            // interface structure replaces result.Label, so the
                                            // calling program finds the image location in the
                                            // JSON.
                                            Label  responseLabelFile = new Label();
                                            responseLabelFile.Path2Preview = System.IO.Path.Combine(basePath, fileNamePreview);
                                            result.Label = responseLabelFile.GetInterfaceStructure;

                                            // Success is recorded before the command file is
                                            // moved. If the move throws, the exception leaves this
                                            // method, HandlePreviewCommands logs it, and the JSON
                                            // result file is not written.
                                            result.AddSuccess(MessageOriginEnum.Base, "Vorschau wurde erfolgreich erstellt", "Vorschau wurde erfolgreich erstellt", "");
                                            // This moves the prefixed file out of work.
                                            File.Move(currentCommandFile, System.IO.Path.Combine(directoryCommandFileBak, iPrintEngineCommand.FileNameCommand));

                                        }
                                        else
                                        {

                                            LogEntry logEntryNotCreated = new LogEntry(LogEntryTypeEnum.print,
                                                                             "Vorschaudatei konnte nicht erstellt werden:" + fileToPreview + Environment.NewLine + "Bartenderfehler:" + Environment.NewLine + meldungen);
                                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntryNotCreated);

                                            // The error text names the full expected path, which
                                            // is the '1.jpg' name rather than the name that was
                                            // requested.
                                            result.AddError("Vorschau Datei wurde nicht erstellt", "Erwartetes Verzeichnis:" + fileToPreview, MessageOriginEnum.Base);
                                        }
                                    }
                                    else
                                    {

                                        // Only the first BarTender message goes into the log. An
                                        // error state with no messages gets the same log line
                                        // without detail.
                                        if (messages.Count > 0)
                                        {
                                            LogEntry message = new LogEntry(LogEntryTypeEnum.print,
                                                                                 "Fehler: Vorschaudatei(" + basePath + @"\" + completeFile + ") konnte nicht erstellt werden:" + messages.First().Text);
                                            PrintEngineRuntime.LogHandler.AddLogEntry(message);

                                        }
                                        else
                                        {
                                            LogEntry message = new LogEntry(LogEntryTypeEnum.print,
                                                                                 "Fehler: Vorschaudatei(" + basePath + @"\" + completeFile + ") konnte nicht erstellt werden:");
                                            PrintEngineRuntime.LogHandler.AddLogEntry(message);
                                        }
                                        // After an export error the command file moves to the
                                        // preview err folder. This branch adds no entry to result,
                                        // so the JSON written below shows the echoed inputs and
                                        // any field warnings.
                                        File.Move(currentCommandFile, System.IO.Path.Combine(directoryCommandFileErr, iPrintEngineCommand.FileNameCommand));
                                    }
                                }
                                // The template and print parameter are echoed on every path that
                                // reached the field loop, whether or not the export ran. The
                                // written JSON therefore always names the inputs used.
                                result.Template = currentTemplate.GetInterfaceStructure;
                                result.PrintParameter = currentPrintParameter.GetInterfaceStructure;

                                // The JSON uses the same stem as the image. For example,
                                // 'PrintPreview_A_7_<stamp>.json' sits next to
                                // 'PrintPreview_A_7_<stamp>1.jpg' in the PrintPreview folder.
                                string jsonFile = filePreview + ".json";
                                string destJsonFile = System.IO.Path.Combine(basePath, jsonFile);

                                LogEntry msgFile   = new Model.LogEntry(Model.LogEntryTypeEnum.system,
                                                             "Interfacedatei wurde erstellt:" + destJsonFile);
                                PrintEngineRuntime.LogHandler.AddLogEntry(msgFile);



                                // Serializes the whole result with Newtonsoft's default settings:
                                // messages, the Label with the preview path, Template and
                                // PrintParameter. WriteAllText replaces any earlier file of the
                                // same name, such as one from a second preview for the same
                                // reference with a matching stamp.
                                string output = JsonConvert.SerializeObject(result);
                                System.IO.File.WriteAllText(destJsonFile, output);

                            }
                            else
                            {
                                // Reached when the template object has no open BarTender document.
                                // Only the log records this: no JSON is written and the command
                                // file stays in the work folder.
                                Model.LogEntry msgStart = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                                                  "Fehler: Vorlage nicht geöffnet! " + currentTemplate.FileName);
                                PrintEngineRuntime.LogHandler.AddLogEntry(msgStart);
                            }
                        }
                        else
                        {
                            Model.LogEntry msgStart = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                                         "Fehler: Label in Schnittstelle fehlt!");
                            PrintEngineRuntime.LogHandler.AddLogEntry(msgStart);
                        }
                    }
                    else
                    {
                        // In this exit and the others below, only the log records the problem.
                        // result is returned empty, no JSON file is written, and the command file
                        // stays in the work folder.
                        Model.LogEntry msgStart = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                                     "Fehler: Label in Schnittstelle fehlt!");
                        PrintEngineRuntime.LogHandler.AddLogEntry(msgStart);
                    }

                }
                else
                {
                    Model.LogEntry msgStart = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                                 "Fehler: Druckparamter sind Notwendig");
                    PrintEngineRuntime.LogHandler.AddLogEntry(msgStart);
                }
            }
            else
            {
                Model.LogEntry msgStart = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                                     "Fehler: Vorlagendatei nicht geöffnet vorhanden!" + currentTemplate.FileName);
                PrintEngineRuntime.LogHandler.AddLogEntry(msgStart);
            }

            // On the paths that wrote a JSON file, the returned object holds the same content as
            // that file.
            return result;
        }

        /// <summary>
        /// Diese Methode erstellt eine Vorschau von einem Nicelabel Dokument
        /// </summary>
        /// <param name="iPrintEngineCommand"></param>
        /// <param name="iDevice"></param>
        /// <returns></returns>
        public static IF_OUT_CreatePreview CreatePreviewWithNicelabel(PrintEngineCommand iPrintEngineCommand,
                                                                      Device iDevice)
        {

            // Follows the same flow as CreatePreviewWithBartender. The differences are that values
            // go into the NiceLabel template's variables, and the SDK writes a PNG directly to the
            // requested path, which is then checked under exactly that name.
            string templateFile = iPrintEngineCommand.TemplateFile;
            DateTime nowTS = DateTime.Now;

            string currentCommandFile = PrintEngineRuntime.BaseDirectoryPreviewCommandWork + @"\" + iPrintEngineCommand.FileNameCommand;
            string directoryCommandFileBak = PrintEngineRuntime.BaseDirectoryPreviewCommandBak;
            string directoryCommandFileErr = PrintEngineRuntime.BaseDirectoryPreviewCommandError;

            IF_OUT_CreatePreview result = new IF_OUT_CreatePreview();

            // In Nicelabel mode CheckTemplateAlreadyOpen does not touch the BarTender handler. The
            // template's NiceLabelTemplate is filled by AddAndLoadTemplate through OpenLabel.
            Template currentTemplate = PrintEngineRuntime.CheckTemplateAlreadyOpen(templateFile);

            // This gate only checks that StartUpNicelabel stored an initialized engine. Whether
            // this particular template opened is tested separately on NiceLabelTemplate further
            // down.
            if (PrintEngineRuntime.CurrentNicelabelEngine != null)
            {   

                if (iPrintEngineCommand.PrintParameter != null)
                {


                    PrintParameter currentPrintParameter = new PrintParameter(iPrintEngineCommand.PrintParameter);

                    if (iPrintEngineCommand.Label != null)
                    {
                        Label currentLabel = new Label(iPrintEngineCommand.Label);

                        //Parameter setzen
                        PrintEngineRuntime.CurrentBartenderHandler.SetPrintParameter(currentPrintParameter, iDevice);




                        // As in the BarTender variant, an empty field list is only logged as a
                        // warning, and the preview still runs.
                        if (currentLabel != null && currentLabel.LabelfieldList.Count == 0)
                        {

                            Model.LogEntry msgStart = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                               "Achtung!! Es sind keine Dynamischen Felder übergeben worden!!");
                            PrintEngineRuntime.LogHandler.AddLogEntry(msgStart);
                        }
                        else
                        {

                        }

                        if (currentLabel != null)
                        {

                            // NiceLabelTemplate stays null when OpenLabel threw inside
                            // AddAndLoadTemplate, which logs that failure. In that case this
                            // branch's log line is the only other record, and the command file
                            // stays in work.
                            if (currentTemplate.NiceLabelTemplate != null)
                            {


                                foreach (Labelfield item in currentLabel.LabelfieldList)
                                {
                                    try
                                    {
                                        // Empty names or values are skipped without a log line, so
                                        // this path cannot set a variable to an empty string.
                                        if (!string.IsNullOrEmpty(item.FieldName) && !string.IsNullOrEmpty(item.FieldValue))
                                        {
                                            

                                            // A name the label does not define makes this call
                                            // throw. The catch logs it and adds a warning, and the
                                            // remaining fields are still set.
                                            currentTemplate.NiceLabelTemplate.Variables[item.FieldName].SetValue(item.FieldValue);
                                            LogEntry logEntry = new LogEntry(LogEntryTypeEnum.print,
                                                                                 "Feld:" + item.FieldName + " mit Wert:" + item.FieldValue + " wurde gesetzt");
                                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntry);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Model.LogEntry msgStart = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                                                    "Fehler: Feld: <" + item.FieldName + "> nicht in Vorlage gefunden" + Environment.NewLine + ex.Message);
                                        PrintEngineRuntime.LogHandler.AddLogEntry(msgStart);

                                        result.AddWarning("Warnung: Feld:" + item.FieldName + " nicht in Etikettenvorlagen gefunden",
                                                           "", MessageOriginEnum.Base);

                                    }




                                }

                                string basePath = PrintEngineRuntime.BaseDirectoryPreviewFiles;
                                // Uses the same stem rule as the BarTender preview. Here the image
                                // gets '.png' and the JSON '.json' after that stem.
                                string filePreview = "PrintPreview_" + FileNamePart(iPrintEngineCommand.Reference) + "_" + nowTS.ToString("dd_MM_yyyy_HH_ss");

                                LogEntry msg = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                              "Vorschau wird erstellet....");
                                PrintEngineRuntime.LogHandler.AddLogEntry(msg);

                                if (!result.ProcessResults.HasErrors)
                                {
                                    // Unlike the BarTender export, the name given here is exactly
                                    // the file name checked afterwards.
                                    string completeFile = filePreview + ".png";


                                    int Resolution = 600;

                                    if (iPrintEngineCommand.Resolution > 0)
                                    {
                                        Resolution = iPrintEngineCommand.Resolution;
                                    }
                                    Seagull.BarTender.Print.Resolution resolution = new Seagull.BarTender.Print.Resolution(200);

                                    string destPath = System.IO.Path.Combine( basePath, completeFile );

                                    // PreviewToFile together with a Destination makes the SDK
                                    // write the image to disk. Only the front side of the label is
                                    // rendered.
                                    ILabelPreviewSettings labelPreviewSettings = new LabelPreviewSettings();
                                    labelPreviewSettings.PreviewToFile = true;
                                    labelPreviewSettings.ImageFormat = "PNG";
                                    // Width and Height get the same number: 600, unless the
                                    // command's Resolution is above zero. For example, Resolution
                                    // 300 requests 300 for both; zero or a negative value keeps
                                    // 600.
                                    labelPreviewSettings.Width = Resolution;
                                    labelPreviewSettings.Height = Resolution;
                                    labelPreviewSettings.Destination = destPath;
                                    labelPreviewSettings.FormatPreviewSide = FormatPreviewSide.fpsFront;

                                    // A null return counts as failure and sends the command file
                                    // to err. A non-null return still needs the file at destPath
                                    // to exist before success is recorded.
                                    object response = currentTemplate.NiceLabelTemplate.GetLabelPreview(labelPreviewSettings);

                                    if (response != null )
                                    {
                                        if (System.IO.File.Exists(destPath))
                                        {

                                            LogEntry logEntry = new LogEntry(LogEntryTypeEnum.print,
                                                                             "Vorschaudatei wurde erstellt:" + destPath);
                                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntry);

                                            Label responseLabelFile = new Label();
                                            responseLabelFile.Path2Preview = destPath;
                                            result.Label = responseLabelFile.GetInterfaceStructure;
                                            

                                            result.AddSuccess(MessageOriginEnum.Base, "Vorschau wurde erfolgreich erstellt", "Vorschau wurde erfolgreich erstellt", "");
                                            // Same order as in the BarTender variant: success is
                                            // added first, and a failed move leaves the method
                                            // before the JSON file is written.
                                            File.Move(currentCommandFile, System.IO.Path.Combine(directoryCommandFileBak, iPrintEngineCommand.FileNameCommand));

                                        }
                                        else
                                        {

                                            LogEntry logEntryNotCreated = new LogEntry(LogEntryTypeEnum.print,
                                                                             "Vorschaudatei konnte nicht erstellt werden:" + destPath + Environment.NewLine + "Nicelabelfehler:");
                                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntryNotCreated);

                                            // Here the SDK returned non-null but the image is
                                            // missing. An error is added to result, the command
                                            // file stays in work, and the JSON below is still
                                            // written.
                                            result.AddError("Vorschau Datei wurde nicht erstellt", "Erwartetes Verzeichnis:" + destPath, MessageOriginEnum.Base);
                                        }
                                    }
                                    else
                                    {

                                        LogEntry message = new LogEntry(LogEntryTypeEnum.print,
                                                                                                                             "Fehler: Vorschaudatei(" + destPath + @"\" + completeFile + ") konnte nicht erstellt werden:");
                                        PrintEngineRuntime.LogHandler.AddLogEntry(message);
                                        // A null SDK response only writes a log line and moves the
                                        // command file to err. result gets no entry, and the JSON
                                        // is written with the echoed inputs.
                                        File.Move(currentCommandFile, System.IO.Path.Combine(directoryCommandFileErr, iPrintEngineCommand.FileNameCommand));
                                    }
                                }
                                // Runs on every path that reached the variable loop, so the JSON
                                // always names the template and parameters used.
                                result.Template = currentTemplate.GetInterfaceStructure;
                                result.PrintParameter = currentPrintParameter.GetInterfaceStructure;

                                string jsonFile = filePreview + ".json";
                                string destJsonFile = System.IO.Path.Combine(basePath, jsonFile);

                                LogEntry msgFile = new Model.LogEntry(Model.LogEntryTypeEnum.system,
                                                             "Interfacedatei wurde erstellt:" + destJsonFile);
                                PrintEngineRuntime.LogHandler.AddLogEntry(msgFile);



                                string output = JsonConvert.SerializeObject(result);
                                // WriteAllText replaces any earlier JSON file of the same name.
                                System.IO.File.WriteAllText(destJsonFile, output);

                            }
                            else
                            {
                                Model.LogEntry msgStart = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                                                  "Fehler: Vorlage nicht geöffnet! " + currentTemplate.FileName);
                                PrintEngineRuntime.LogHandler.AddLogEntry(msgStart);
                            }
                        }
                        else
                        {
                            Model.LogEntry msgStart = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                                         "Fehler: Label in Schnittstelle fehlt!");
                            PrintEngineRuntime.LogHandler.AddLogEntry(msgStart);
                        }
                    }
                    else
                    {
                        Model.LogEntry msgStart = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                                     "Fehler: Label in Schnittstelle fehlt!");
                        PrintEngineRuntime.LogHandler.AddLogEntry(msgStart);
                    }

                }
                else
                {
                    Model.LogEntry msgStart = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                                 "Fehler: Druckparamter sind Notwendig");
                    PrintEngineRuntime.LogHandler.AddLogEntry(msgStart);
                }
            }
            else
            {
                Model.LogEntry msgStart = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                                     "Fehler: Vorlagendatei nicht geöffnet vorhanden!" + currentTemplate.FileName);
                PrintEngineRuntime.LogHandler.AddLogEntry(msgStart);
            }

            return result;
        }

        /// <summary>
        /// Diese Methode erstellt eine Vorschau vom PrintTagLabel Designer
        /// </summary>
        /// <param name="iPrintEngineCommand"></param>
        /// <param name="iDevice"></param>
        /// <returns></returns>
        public static IF_OUT_CreatePreview CreatePreviewWithPrintTagEngine(PrintEngineCommand iPrintEngineCommand,
                                                                       Device iDevice)
        {

            // This Template only carries the file name into CheckTemplateAlreadyOpen. It is
            // replaced by whatever that call returns, so its PrintTag type does not carry forward.
            Template currentTemplate = new Template(TemplateTypeEnum.PrintTag);
            currentTemplate.FileName = iPrintEngineCommand.TemplateFile;

            DateTime nowTS = DateTime.Now;

            string currentCommandFile = PrintEngineRuntime.BaseDirectoryPreviewCommandWork + @"\" + iPrintEngineCommand.FileNameCommand;
            string directoryCommandFileBak = PrintEngineRuntime.BaseDirectoryPreviewCommandBak;
            string directoryCommandFileErr = PrintEngineRuntime.BaseDirectoryPreviewCommandError;

            IF_OUT_CreatePreview result = new IF_OUT_CreatePreview();

            // In PrintTagDesign mode a stale cache entry is not reopened inside
            // CheckTemplateAlreadyOpen. Control instead reaches that method's open-new path, where
            // AddAndLoadTemplate loads the file through PrintTagLabel.LoadPrintTagLabelFromFile.
            currentTemplate = PrintEngineRuntime.CheckTemplateAlreadyOpen(currentTemplate.FileName);

            // Unlike the other two preview creators, this one has no engine check. The only
            // precondition tested is a print parameter.
            if ( iPrintEngineCommand.PrintParameter != null)
            {

                PrintParameter currentPrintParameter = new PrintParameter(iPrintEngineCommand.PrintParameter);

                if (iPrintEngineCommand.Label != null)
                {
                    Label currentLabel = new Label(iPrintEngineCommand.Label);


                    //Parameter setzen
                    PrintEngineRuntime.CurrentBartenderHandler.SetPrintParameter(currentPrintParameter, iDevice);

                    // currentLabel is constructed just above, so there is no null test. An empty
                    // list only writes a warning to the log.
                    if (currentLabel.LabelfieldList.Count == 0)
                    {

                        Model.LogEntry msgStart = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                           "Achtung!! Es sind keine Dynamischen Felder übergeben worden!!");
                        PrintEngineRuntime.LogHandler.AddLogEntry(msgStart);
                    }

                    foreach (Labelfield item in currentLabel.LabelfieldList )
                    {
                        try
                        {

                            // HandlePreviewCommands calls this method only in PrintTagDesign mode,
                            // so the other cases matter only for other callers. In Nicelabel and
                            // unspecific mode, fields are ignored without a warning.
                            switch (PrintEngineRuntime.SoftwareEnum)
                            {
                                case SoftwareEnum.PrintTagDesign:

                                    // FieldExist is tested first, so an unknown name produces a
                                    // warning without relying on an exception. Other failures
                                    // inside SetValue still reach the catch below.
                                    if (currentTemplate.PrintTagLabel.PrintTagLabelFieldList.FieldExist(item.FieldName))
                                    {
                                        currentTemplate.PrintTagLabel.PrintTagLabelFieldList.SetValue(item.FieldName, item.FieldValue);
                                    }
                                    else
                                    {

                                        Model.LogEntry msgStart = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                                  "Fehler! Feld:" + item.FieldName + " nicht in Vorlage gefunden");
                                        PrintEngineRuntime.LogHandler.AddLogEntry(msgStart);
                                        result.AddWarning("Warnung: Feld:" + item.FieldName + " nicht in Etikettenvorlagen gefunden",
                                               "", MessageOriginEnum.Base);
                                    }

                                    break;

                                case SoftwareEnum.Bartender:
                                    // This case has no empty-name or empty-value filter. An
                                    // unknown name throws from the SubStrings lookup into the
                                    // catch.
                                    currentTemplate.LabelFormat.SubStrings[item.FieldName].Value = item.FieldValue;
                                    LogEntry logEntry = new LogEntry(LogEntryTypeEnum.print,
                                                                         "Feld:" + item.FieldName + " mit Wert:" + item.FieldValue + " wurde gesetzt");
                                    PrintEngineRuntime.LogHandler.AddLogEntry(logEntry);
                                    break;

                                case SoftwareEnum.Nicelabel:
                                    break;


                                case SoftwareEnum.unspecific:
                                    break;

                            }
                        }
                        catch (Exception ex)
                        {
                            // Every exception in the switch is reported as a field that was not
                            // found, whatever its actual cause.
                            Model.LogEntry msgStart = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                                "Fehler! Feld:" + item.FieldName + " nicht in Vorlage gefunden");
                            PrintEngineRuntime.LogHandler.AddLogEntry(msgStart);

                            result.AddWarning("Warnung: Feld:" + item.FieldName + " nicht in Etikettenvorlagen gefunden",
                                               "", MessageOriginEnum.Base);

                        }




                    }

                    string basePath = PrintEngineRuntime.BaseDirectoryPreviewFiles;
                    string filePreview = "PrintPreview_" + FileNamePart(iPrintEngineCommand.Reference) + "_" + nowTS.ToString("dd_MM_yyyy_HH_ss");



                    // Field problems above only add warnings, so the rendering below runs unless
                    // result already held errors.
                    if (!result.ProcessResults.HasErrors)
                    {
                        string completeFile = filePreview + ".png";

                        int Resolution = 200;

                        if (iPrintEngineCommand.Resolution > 0)
                        {
                            Resolution = iPrintEngineCommand.Resolution;
                        }
                        Seagull.BarTender.Print.Resolution resolution = new Seagull.BarTender.Print.Resolution(200);



                        switch (PrintEngineRuntime.SoftwareEnum)
                        {
                            case SoftwareEnum.PrintTagDesign:

                                // CreatePreview renders the loaded PrintTagLabel to a bitmap. The
                                // code saves it to the PrintPreview folder under the '.png' name
                                // and puts that path into result.Label before saving.
                                System.Drawing.Bitmap printTagDesignPreview =  currentTemplate.PrintTagLabel.CreatePreview();


                                Label previewLabelFile = new  Label();
                                previewLabelFile.Path2Preview = System.IO.Path.Combine(basePath, completeFile);
                                result.Label = previewLabelFile.GetInterfaceStructure;
                                // If saving throws, the exception leaves this method before the
                                // JSON is written, and HandlePreviewCommands logs it.
                                printTagDesignPreview.Save(previewLabelFile.Path2Preview);

                                // This branch records success without moving the command file, so
                                // the file stays in the preview work folder.
                                result.AddSuccess(MessageOriginEnum.Base, "Vorschau wurde erfolgreich erstellt", "Vorschau wurde erfolgreich erstellt", "");



                                break;

                            case SoftwareEnum.Bartender:
                                // Same steps as CreatePreviewWithBartender, except that it exports
                                // currentTemplate.LabelFormat directly instead of the handler's
                                // shared document.
                                Messages messages = new Messages();

                                (currentTemplate.LabelFormat).ExportPrintPreviewToFile(basePath, completeFile, Seagull.BarTender.Print.ImageType.JPEG, Seagull.BarTender.Print.ColorDepth.ColorDepth24bit, resolution, Color.White, OverwriteOptions.Overwrite, true, false, out messages);

                                if (!messages.HasError)
                                {


                                    string meldungen = "";

                                    foreach (Message message in messages)
                                    {
                                        meldungen = meldungen + message.Text + Environment.NewLine;
                                    }



                                    // The expected name is the stem plus '1.jpg', for example
                                    // 'PrintPreview_R1_<stamp>1.jpg'.
                                    string fileNamePreview = filePreview + "1.jpg";
                                    string fileToPreview = System.IO.Path.Combine(basePath, fileNamePreview);

                                    if (System.IO.File.Exists(fileToPreview))
                                    {

                                        LogEntry logEntry = new LogEntry(LogEntryTypeEnum.print,
                                                                         "Vorschaudatei wurde erstellt:" + basePath + @"\" + fileNamePreview);
                                        PrintEngineRuntime.LogHandler.AddLogEntry(logEntry);

                                        Label responseLabelFile = new Label();
                                        responseLabelFile.Path2Preview = System.IO.Path.Combine(basePath, fileNamePreview);
                                        result.Label = responseLabelFile.GetInterfaceStructure;

                                        result.AddSuccess(MessageOriginEnum.Base, "Vorschau wurde erfolgreich erstellt", "Vorschau wurde erfolgreich erstellt", "");
                                        // Success moves the command file to bak. A missing image
                                        // adds an error and leaves the file in work.
                                        File.Move(currentCommandFile, System.IO.Path.Combine(directoryCommandFileBak, iPrintEngineCommand.FileNameCommand));

                                    }
                                    else
                                    {

                                        LogEntry logEntryNotCreated = new LogEntry(LogEntryTypeEnum.print,
                                                                         "Vorschaudatei konnte nicht erstellt werden:" + fileToPreview + Environment.NewLine + "Bartenderfehler:" + Environment.NewLine + meldungen);
                                        PrintEngineRuntime.LogHandler.AddLogEntry(logEntryNotCreated);

                                        result.AddError("Vorschau Datei wurde nicht erstellt", "Erwartetes Verzeichnis:" + fileToPreview, MessageOriginEnum.Base);
                                    }
                                }
                                else
                                {

                                    if (messages.Count > 0)
                                    {
                                        LogEntry message = new LogEntry(LogEntryTypeEnum.print,
                                                                             "Fehler: Vorschaudatei(" + basePath + @"\" + completeFile + ") konnte nicht erstellt werden:" + messages.First().Text);
                                        PrintEngineRuntime.LogHandler.AddLogEntry(message);

                                    }
                                    else
                                    {
                                        LogEntry message = new LogEntry(LogEntryTypeEnum.print,
                                                                             "Fehler: Vorschaudatei(" + basePath + @"\" + completeFile + ") konnte nicht erstellt werden:");
                                        PrintEngineRuntime.LogHandler.AddLogEntry(message);
                                    }
                                    // An export error is logged and the command file moved to err,
                                    // with no entry added to result.
                                    File.Move(currentCommandFile, System.IO.Path.Combine(directoryCommandFileErr, iPrintEngineCommand.FileNameCommand));
                                }
                                break;

                            // NiceLabel and unspecific produce no image here. result ends with
                            // neither success nor error, and the JSON below is still written.
                            case SoftwareEnum.Nicelabel:
                                break;

                            case SoftwareEnum.unspecific:
                                break;

                        }
                    }

                    result.Template = currentTemplate.GetInterfaceStructure;
                    result.PrintParameter = currentPrintParameter.GetInterfaceStructure;

                    string jsonFile = filePreview + ".json";
                    string destJsonFile = System.IO.Path.Combine(basePath, jsonFile);

                    LogEntry msgFile   = new Model.LogEntry(Model.LogEntryTypeEnum.system,
                                                 "Interfacedatei wurde erstellt:" + destJsonFile);
                    PrintEngineRuntime.LogHandler.AddLogEntry(msgFile);



                    string output = JsonConvert.SerializeObject(result);
                    System.IO.File.WriteAllText(destJsonFile, output);

                }
                else
                {
                    Model.LogEntry msgStart = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                                 "Fehler: Label in Schnittstelle fehlt!");
                    PrintEngineRuntime.LogHandler.AddLogEntry(msgStart);
                }

            }
            else
            {
                Model.LogEntry msgStart = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                             "Fehler: Druckparamter sind Notwendig");
                PrintEngineRuntime.LogHandler.AddLogEntry(msgStart);
            }

            return result;
        }

        /// <summary>
        /// The emulator is created on first read. The setter can put in another instance or null; a
        /// read after setting null builds a new one.
        /// </summary>
        static  public ZebraEmulator ZebraEmulator
        {
            get
            {
                if (_ZebraEmulator == null)
                {
                    _ZebraEmulator = new ZebraEmulator();
                }
                return _ZebraEmulator;

            }
            set { _ZebraEmulator = value; }
        }

        /// <summary>
        /// Searches OpenTemplateList for an entry with the same file name, ignoring the folder,
        /// whose cached last-write time equals the current one of iFileName. For example, a request
        /// for 'D:\B\x.btw' matches a cached 'C:\A\x.btw' when the times agree. Returns the first
        /// such entry, or null.
        /// </summary>
        public static Template GetTemplate(string iFileName) {

            foreach (Template item in PrintEngineRuntime.OpenTemplateList)
            {
              string labelFile1 =   Path.GetFileName(item.FileName);
                string labelFile2 = Path.GetFileName(iFileName);

                if (labelFile2==labelFile1)
                {

                    // GetLastWriteTime does not throw for a missing file; it returns a fixed
                    // placeholder time. That time matches only an entry that was cached while its
                    // file was also missing.
                    DateTime lastModified = System.IO.File.GetLastWriteTime(iFileName);
                    if (lastModified  == item.LastModifiedTemplateFileTS )
                    {

                        return item;

                    }


                }


            }

            return null;

        }

        /// <summary>
        /// Set by Startup from the Software argument before the StartUp method runs. Every switch
        /// in this class branches on this value.
        /// </summary>
        private static SoftwareEnum _SoftwareEnum;
        public static SoftwareEnum SoftwareEnum
        {
            get
            {

                return _SoftwareEnum;
            }
            set { _SoftwareEnum = value; }
        }


        /// <summary>
        /// Created on first read. Its CurrentBartenderLabelFormat is the shared current document:
        /// CheckTemplateAlreadyOpen sets it in Bartender mode, and the BarTender preview, file
        /// print, direct print and parameter paths all use it.
        /// </summary>
        private static BartenderHandler _CurrentBartenderHandler = null;

        public static BartenderHandler CurrentBartenderHandler
        {
            get
            {
                if (_CurrentBartenderHandler == null)
                {
                    _CurrentBartenderHandler = new BartenderHandler();
                }
                return _CurrentBartenderHandler;
            }
            set { _CurrentBartenderHandler = value; }
        }


        /// <summary>
        /// Set by Startup from the BaseDirectory argument. Every BaseDirectory… getter builds its
        /// path on this value, so none of them should run before Startup has set it.
        /// </summary>
        private static string _BaseDirectory;


        /// <summary>
        /// Set by Startup from the ClientCode argument. Within this class only BaseDirectoryClient
        /// reads it.
        /// </summary>
        private static string _ClientCode;

        public static string BaseDirectory
        {
            get { return _BaseDirectory; }
            set { _BaseDirectory = value; }
        }

        public static string ClientCode
        {
            get { return _ClientCode; }
            set { _ClientCode = value; }
        }

        /// <summary>
        /// Returns an empty string when ClientCode is null or empty; otherwise returns ClientCode
        /// under a fixed root folder. Unlike the other directory getters, it does not create the
        /// folder or add a trailing backslash.
        /// </summary>
        public static string BaseDirectoryClient
        {
            get
            {
                string result = "";
                if (! string.IsNullOrEmpty(ClientCode))
                {

                    result = Path.Combine( @"C:\JalteNixWorkDir\", ClientCode);
                }
                return result;
            }
          
        }

        /// <summary>
        /// Output folder for keep-alive status files. Creating the folder writes a log line through
        /// LogHandler, so the first read must come after Startup has created the log handler.
        /// Startup reads this property once right after cleanup, which creates the folder early.
        /// </summary>
        public static string BaseDirectoryKeepAlive
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectory + @"\KeepAlive\";

                if (!Directory.Exists(currentDirectory))
                {
                    LogEntry entry = new LogEntry(LogEntryTypeEnum.system, "KeepAlive Verzeichnis: " + currentDirectory + " wurde angelegt");
                    PrintEngineRuntime.LogHandler.AddLogEntry(entry);

                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }


        /// <summary>
        /// Output folder for the Startup_*.json status files written by StartOutput and
        /// StartOutputError. The first read creates the folder and logs that.
        /// </summary>
        public static string BaseDirectoryStart
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectory + @"\Start\";

                if (!Directory.Exists(currentDirectory))
                {
                    LogEntry entry = new LogEntry(LogEntryTypeEnum.system, "Start Verzeichnis: " + currentDirectory + " wurde angelegt");
                    PrintEngineRuntime.LogHandler.AddLogEntry(entry);

                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }

        /// <summary>
        /// No engine is started in this mode. Startup is logged as done, the keep-alive and start
        /// files are written, and then the seven loops are launched. Task.Run returns immediately,
        /// so this try only covers the launching; an exception inside a loop never reaches this
        /// catch.
        /// </summary>
        public static void StartUpPrintTagDesigner()
        {
           LogEntry msgStart = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                           "Start PrintTagDesigner Software... .");
            PrintEngineRuntime.LogHandler.AddLogEntry(msgStart);
           
            try
            {
               

                //Starten
                PrintEngineRuntime.LogHandler.AddPrintTagDesignerStartupDone();

                PrintEngineRuntime.KeepAliveOutput();
                PrintEngineRuntime.StartOutput(PrintSoftwareSystemEnum.PrintTagDesign);

                // Each loop polls its Interface subfolder every 100 ms on a thread-pool thread for
                // the life of the process. None of the returned tasks is stored or awaited.
                Task.Run(() => PrintEngineRuntime.HandleKeepAliveCommands(100));
                Task.Run(() => PrintEngineRuntime.HandlePrintCommands(100 ));
                Task.Run(() => PrintEngineRuntime.HandlePreviewCommands(100));
                Task.Run(() => PrintEngineRuntime.HandleTemplatePreviewCommands(100));
                Task.Run(() => PrintEngineRuntime.HandleGetFieldListCommands(100));
                Task.Run(() => PrintEngineRuntime.HandleParameterCommands(100));
                Task.Run(() => PrintEngineRuntime.HandleShutDownCommands(100));

            }
            catch (Exception ex)
            {
                // Source names the assembly or object that threw. Only an exception from the
                // BarTender print assembly triggers the installation check.
                if (ex.Source == "Seagull.BarTender.Print")
                {
                    // Builds the expected install location under the Program Files folder of the
                    // running process. A start error file is written only when no file exists
                    // there; otherwise the error is only logged.
                    string bartenderPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\Seagull\Bartender Suite\bartend.exe";

                    if (!File.Exists(bartenderPath))
                    {
                        LogEntry msgNotInstalled = new Model.LogEntry(Model.LogEntryTypeEnum.system,
                                                  "Fehler: Bartender konnte nicht gestartet werden" + Environment.NewLine + "Bitte prüfen Sie ob Bartender installiert ist. Pfad: " + bartenderPath +
                                                  Environment.NewLine + ex.Message);

                        PrintEngineRuntime.LogHandler.AddLogEntry(msgNotInstalled);
                        PrintEngineRuntime.StartOutputError(PrintSoftwareSystemEnum.Bartender,
                                                            "Fehler: Bartender konnte nicht gestartet werden" + Environment.NewLine + "Bitte prüfen Sie ob Bartender installiert ist. Pfad: " + bartenderPath +
                                                  Environment.NewLine + ex.Message);
                    }
                    else
                    {
                        LogEntry msgEx = new Model.LogEntry(Model.LogEntryTypeEnum.system, "Fehler Bartender:" + ex.Message);
                        PrintEngineRuntime.LogHandler.AddLogEntry(msgEx);
                    }
                }

                else
                {
                    LogEntry msgEx = new Model.LogEntry(Model.LogEntryTypeEnum.system, "Fehler:" + ex.Message);
                    PrintEngineRuntime.LogHandler.AddLogEntry(msgEx);
                }
            }

        }

        /// <summary>
        /// The engine is created and started first. Only after Start returns are the loops launched
        /// and the keep-alive and start files written. If Start throws, no loop is started.
        /// </summary>
        public static void StartUpBartender()
        {

            LogEntry msgStart = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                            "Start Bartender Software... .");
            PrintEngineRuntime.LogHandler.AddLogEntry(msgStart);

            try
            {

                // Must be assigned before the loops start, because AddAndLoadTemplate,
                // KeepAliveOutput, StatusLabel and EngineIsReady2Work use it in Bartender mode.
                PrintEngineRuntime.CurrentBartenderEngine = new Seagull.BarTender.Print.Engine();
                
                PrintEngineRuntime.CurrentBartenderEngine.Start ();
                
                //Lauschen aufs Drucksystem

                Task.Run(() => PrintEngineRuntime.HandleKeepAliveCommands(100));
                Task.Run(() => PrintEngineRuntime.HandlePrintCommands(100));
                Task.Run(() => PrintEngineRuntime.HandlePreviewCommands(100));
                Task.Run(() => PrintEngineRuntime.HandleTemplatePreviewCommands(100));
                Task.Run(() => PrintEngineRuntime.HandleGetFieldListCommands(100));
                Task.Run(() => PrintEngineRuntime.HandleParameterCommands(100));
                Task.Run(() => PrintEngineRuntime.HandleShutDownCommands(100));

                // Writes the first keep-alive and start files after the loops are running. Both
                // write only while KeepAliveIsRunning is false, and a keep-alive command handled
                // at the same moment can set that flag.
                PrintEngineRuntime.KeepAliveOutput();
                PrintEngineRuntime.StartOutput(PrintSoftwareSystemEnum.Bartender);
                // The startup-done entry is logged last, after the status files.
                PrintEngineRuntime.LogHandler.AddBartenderStartupDone();
               
            }
            catch (Exception ex)
            {
                if (ex.Source == "Seagull.BarTender.Print")
                {
                    string bartenderPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\Seagull\Bartender Suite\bartend.exe";

                    if (!File.Exists(bartenderPath))
                    {
                        LogEntry msgNotInstalled = new Model.LogEntry(Model.LogEntryTypeEnum.system,
                                                  "Fehler: Bartender konnte nicht gestartet werden" + Environment.NewLine + "Bitte prüfen Sie ob Bartender installiert ist. Pfad: " + bartenderPath +
                                                  Environment.NewLine + ex.Message);

                        PrintEngineRuntime.LogHandler.AddLogEntry(msgNotInstalled);
                        PrintEngineRuntime.StartOutputError(PrintSoftwareSystemEnum.Bartender,
                                                            "Fehler: Bartender konnte nicht gestartet werden" + Environment.NewLine + "Bitte prüfen Sie ob Bartender installiert ist. Pfad: " + bartenderPath +
                                                  Environment.NewLine + ex.Message);
                    }
                    else
                    {
                        LogEntry msgEx = new Model.LogEntry(Model.LogEntryTypeEnum.system, "Fehler Bartender:" + ex.Message);
                        PrintEngineRuntime.LogHandler.AddLogEntry(msgEx);
                    }
                }

                else
                {
                    LogEntry msgEx = new Model.LogEntry(Model.LogEntryTypeEnum.system, "Fehler:" + ex.Message);
                    PrintEngineRuntime.LogHandler.AddLogEntry(msgEx);
                }
            }

        }

        /// <summary>
        /// Replaces every character listed by Path.GetInvalidFileNameChars with an underscore; for
        /// example 'Order:12/3' becomes 'Order_12_3'. Null or empty input is returned unchanged, so
        /// callers concatenate it as an empty part.
        /// </summary>
        private static string FileNamePart(string iValue)
        {
            if (string.IsNullOrEmpty(iValue))
            {
                return iValue;
            }
            char[] invalidChars = Path.GetInvalidFileNameChars();
            return new string(iValue.Select(c => invalidChars.Contains(c) ? '_' : c).ToArray());
        }

        /// <summary>
        /// Copies the bytes into a new MemoryStream, builds a Bitmap from it with ICM color
        /// correction turned off, then disposes the stream. A null array fails at bytes.Length, and
        /// bytes that are not an image make the Bitmap constructor throw.
        /// </summary>
        public static Bitmap ByteToImage(byte[] bytes)
        {
            MemoryStream ms = new MemoryStream();
            ms.Write(bytes, 0, bytes.Length);
            Bitmap bitmap = new Bitmap(ms, false);
            ms.Dispose();
            return bitmap;
        }

        /// <summary>
        /// Gets the SDK engine from PrintEngineFactory, initializes it and stores it before any
        /// loop starts. Only SDKException is caught here; any other exception passes on to the
        /// catch in Startup.
        /// </summary>
        public static void StartUpNicelabel()
        {
            LogEntry msgStart = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                            "Start Nicelabel Software... .");
            PrintEngineRuntime.LogHandler.AddLogEntry(msgStart);


            try
            {

                IPrintEngine printEngine = PrintEngineFactory.PrintEngine;

                printEngine.Initialize();

                // The engine is stored only after Initialize has returned. CurrentNicelabelEngine
                // is therefore non-null only for an initialized engine, which the NiceLabel
                // preview gate relies on.
                PrintEngineRuntime.CurrentNicelabelEngine = printEngine;

                PrintEngineRuntime.LogHandler.AddNicelabelStartupDone();

                Task.Run(() => PrintEngineRuntime.HandleKeepAliveCommands(100));
                Task.Run(() => PrintEngineRuntime.HandlePrintCommands(100));
                Task.Run(() => PrintEngineRuntime.HandlePreviewCommands(100));
                Task.Run(() => PrintEngineRuntime.HandleTemplatePreviewCommands(100));
                Task.Run(() => PrintEngineRuntime.HandleGetFieldListCommands(100));
                Task.Run(() => PrintEngineRuntime.HandleParameterCommands(100));
                Task.Run(() => PrintEngineRuntime.HandleShutDownCommands(100));

                // In Nicelabel mode KeepAliveOutput adds no license or version data, and
                // StatusLabel returns an empty status.
                PrintEngineRuntime.KeepAliveOutput();
                PrintEngineRuntime.StartOutput(PrintSoftwareSystemEnum.NiceLabel);

            }
            catch (SDKException ex)
            {

                LogEntry msgEx = new Model.LogEntry(Model.LogEntryTypeEnum.system, "Fehler:" + ex.Message);
                PrintEngineRuntime.LogHandler.AddLogEntry(msgEx);
            }


        }

        /// <summary>
        /// Parses the arguments in two passes. The first runs before any log exists: it sets
        /// BaseDirectory and ClientCode and reports only to the console. The second runs after
        /// LogHandler is created and old files are cleaned, and it selects the software and starts
        /// it. Any exception from these steps goes to the catch at the end.
        /// </summary>
        public static void Startup( string[] args)
        {
            try
            {
                string basePath = "";


                // First pass: only BaseDirectory and ClientCode are read. Software is read in the
                // second pass, once logging exists.
                foreach (string item in args)
                {
                    // Substring skips the 14 characters of 'BaseDirectory=' from the start; for
                    // example 'BaseDirectory=D:\Print' gives 'D:\Print'. The Contains test matches
                    // the key anywhere in the argument.
                    if (item.Contains("BaseDirectory="))
                    {

                        basePath = item.Substring(14, (item.Length - 14));

                        //prüfen ob Verzeichnis exisitert sont erstellen
                        if (!Directory.Exists(basePath))
                        {
                            // A missing folder is created here. The second existence test then
                            // decides whether BaseDirectory is set or the process ends.
                            Directory.CreateDirectory(basePath);
                        }



                        //Basedirectory setzen
                        if (Directory.Exists(basePath))
                        {
                            // When several BaseDirectory arguments are given, each folder is
                            // created and the last one wins.
                            PrintEngineRuntime.BaseDirectory = basePath;
                        }
                        else
                        {
                           
                            Console.WriteLine("Fehler!!! Basisverzeichnis konnte nicht ermittelt werden. Bitte prüfen Sie den Paramater <BaseDirectory>");
                            // Ends the whole process immediately with exit code 0. Nothing reaches
                            // a log file, because LogHandler does not exist yet at this point.
                            Environment.Exit(0);
                        }
                    }



                    if (item.Contains("ClientCode="))
                    {

                        // 'ClientCode=' has 11 characters, so for example 'ClientCode=K17' stores
                        // 'K17'.
                        PrintEngineRuntime.ClientCode = item.Substring(11, (item.Length - 11));
                        
                    }

                    // Every argument is echoed to the console, including arguments that match no
                    // key.
                    Console.WriteLine(item);


                }

                // Created only now, after BaseDirectory is known. All logging in this class goes
                // through this instance, so no method that logs may run before this line.
                PrintEngineRuntime.LogHandler = new LogHandler();


                LogEntry entryDirInfo = new LogEntry(LogEntryTypeEnum.system,
                                                 "Basisverzeichnis:" + basePath + " wurde ermittelt");
                // basePath is empty here when no BaseDirectory argument was given.
                PrintEngineRuntime.LogHandler.AddLogEntry(entryDirInfo);


             
                // Order of calls here is important!
                PrintEngineRuntime.LogHandler.ReorganizeInterfaceDirectory(); // Create Dirs in all cases

                PrintEngineRuntime.LogHandler.ReorganizeLogDirectory(); //Aufräumen von LogFiles
                // Deletes files under BaseDirectory that are older than 31 days. This runs before
                // any polling loop starts, so no command file is being handled at the time.
                PrintEngineRuntime.ReorganizeFiles(); //Aufräumen alles

                // Reading this property creates the KeepAlive output folder, and logs that, if the
                // folder was missing. The returned path is not used later in this method.
                string keepAliveDirectory = PrintEngineRuntime.BaseDirectoryKeepAlive;


                //Starten
                LogEntry msgStart = new Model.LogEntry(Model.LogEntryTypeEnum.system,
                                                                "Drucksystem wird hochgefahren...");
                PrintEngineRuntime.LogHandler.AddLogEntry(msgStart);


                DateTime nowTS = DateTime.Now;

                // Stays unspecific when no Software argument is present; the switch below only
                // logs that case.
                SoftwareEnum software = SoftwareEnum.unspecific;

                LogEntry msg1  = new Model.LogEntry(Model.LogEntryTypeEnum.system,
                                                                "Start Parameter werden ausgewertet...");
                PrintEngineRuntime.LogHandler.AddLogEntry(msg1);

                // Second pass: only the Software key is read here. Arguments already handled in
                // the first pass are ignored.
                foreach (string item in args)
                {

                    if (item.Contains("Software="))
                    {

                        // 'Software=' has 9 characters, so 'Software=Bartender' yields
                        // 'Bartender'.
                        string strSoftware = item.Substring(9, (item.Length - 9));

                        if (!string.IsNullOrEmpty(strSoftware))
                        {   

                            // Enum.TryParse is case-sensitive here: 'Bartender' parses, while
                            // 'bartender' fails, is logged, and ends the process with exit code 0.
                            // A numeric text such as '1' parses to the enum value with that
                            // number.
                            if (!Enum.TryParse(strSoftware,out software))
                            {
                                //falscher Parameter

                                software = SoftwareEnum.unspecific;

                                LogEntry logEntry = new LogEntry(LogEntryTypeEnum.system,
                                                                                         "Fehler: Software konnte nicht ermittelt werden! Parameter <Software> prüfen...");
                                PrintEngineRuntime.LogHandler.AddLogEntry(logEntry); Environment.Exit(0);

                            }


                        }
                        else
                        {
                            LogEntry logEntry = new LogEntry(LogEntryTypeEnum.system,
                                                                     "Parameter Software konnte nicht ermittelt werden. Bitte Aufruf überprüfen!");
                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntry);

                            // An empty value after 'Software=' also ends the process after writing
                            // a log line.
                            Environment.Exit(0);
                        }


                    }

                }


                // Without a BaseDirectory, the console message is shown, the thread waits five
                // seconds, and Startup returns without starting any engine.
                if (!string.IsNullOrEmpty(PrintEngineRuntime.BaseDirectory))
                {

                    // SoftwareEnum is set before each StartUp call because the keep-alive and
                    // status code run by those methods branches on it.
                    switch (software)
                    {
                        case SoftwareEnum.PrintTagDesign:
                            PrintEngineRuntime.SoftwareEnum = SoftwareEnum.PrintTagDesign;
                            PrintEngineRuntime.StartUpPrintTagDesigner();
                            break;
                        case SoftwareEnum.Bartender:
                            PrintEngineRuntime.SoftwareEnum = SoftwareEnum.Bartender;
                            PrintEngineRuntime.StartUpBartender();
                            break;
                        case SoftwareEnum.Nicelabel:
                            PrintEngineRuntime.SoftwareEnum = SoftwareEnum.Nicelabel;
                            PrintEngineRuntime.StartUpNicelabel();
                            break;

                        // No engine and no loop start in this case; only the log records it.
                        case SoftwareEnum.unspecific:
                            LogEntry msg = new Model.LogEntry(Model.LogEntryTypeEnum.system,
                                                                           "Fehler: Drucksoftware konnte nicht ermittelt werden. Bitte Parameter <Software> prüfen");
                            PrintEngineRuntime.LogHandler.AddLogEntry(msg);
                            break;
                    }


                }
                else
                {
                    Console.WriteLine("Fehler im Funktionsauftruf. Parameter überprüfen");
                    System.Threading.Thread.Sleep(5000);
                }
            }
            catch (Exception ex)
            {

                // Every exception from startup is reported as a BarTender installation problem.
                // The thread then waits 50 seconds before Startup returns.
                LogEntry msgStartupError = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                       "FEHLER: Bartenderinstallation überprüfen!" + Environment.NewLine + ex.Message);
                PrintEngineRuntime.LogHandler.AddLogEntry(msgStartupError);
                System.Threading.Thread.Sleep(50000);
            }

        }

        /// <summary>
        /// This getter and the similar ones below each build a path under BaseDirectory, create the
        /// folder if it is missing, and return the path with a trailing backslash so callers can
        /// append a file name directly. For example, BaseDirectory 'D:\P' gives 'D:\P\LogFiles\'.
        /// Every read checks the file system.
        /// </summary>
        public static string BaseDirectoryLogFiles
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectory + @"\" + "LogFiles" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }



        /// <summary>
        /// Destination for the .prn files that HandlePrintCommands collects from the printer port.
        /// Names such as 'Print_&lt;reference&gt;_&lt;stamp&gt;.prn' are appended directly.
        /// </summary>
        public static string BaseDirectoryPrintFiles
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectory + @"\" + "PrintFiles" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }

        /// <summary>
        /// Cache folder under BaseDirectory, created on first read.
        /// </summary>
        public static string BaseDirectoryCacheFiles
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectory + @"\" + "Cache" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }

        /// <summary>
        /// Output folder for the FieldList_*.json results of HandleGetFieldListCommands. The file
        /// name is appended directly.
        /// </summary>
        public static string BaseDirectoryFieldListFiles
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectory + @"\" + "FieldList" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }

        /// <summary>
        /// Output folder for the PrintParamater_*.json echoes written by HandleParameterCommands.
        /// </summary>
        public static string BaseDirectoryParameterFiles
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectory + @"\" + "Parameter" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }



        /// <summary>
        /// Output folder for preview images and their JSON results from the three CreatePreviewWith
        /// methods.
        /// </summary>
        public static string BaseDirectoryPreviewFiles
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectory + @"\" + "PrintPreview" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }

        /// <summary>
        /// Output folder for template previews and their field JSON from
        /// HandleTemplatePreviewCommands.
        /// </summary>
        public static string BaseDirectoryTemplatePreviewFiles
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectory + @"\" + "TemplatePreviewFiles" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }


        /// <summary>
        /// Root of the command inboxes; each polling loop watches one subfolder. ReorganizeFiles
        /// also cleans it, since it lies under BaseDirectory.
        /// </summary>
        public static string BaseDirectoryImportInterface
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectory + @"\" + "Interface" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }

        /// <summary>
        /// Inbox of HandlePrintCommands. Directory.GetFiles is called without recursion, so only
        /// files placed directly here are picked up; the work, bak and err subfolders are not
        /// scanned.
        /// </summary>
        public static string BaseDirectoryPrintCommand
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectoryImportInterface + @"\" + "Print" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }


        /// <summary>
        /// Inbox polled by HandleKeepAliveCommands. Its work, bak and err subfolders sit inside it.
        /// </summary>
        public static string BaseDirectoryKeepAliveCommand
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectoryImportInterface + @"\" + "KeepAlive" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }

        /// <summary>
        /// Inbox polled by HandleShutDownCommands. Its work, bak and err subfolders sit inside it.
        /// </summary>
        public static string BaseDirectoryShutDownCommand
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectoryImportInterface + @"\" + "ShutDown" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }


        /// <summary>
        /// Inbox polled by HandlePreviewCommands. Its work, bak and err subfolders sit inside it.
        /// </summary>
        public static string BaseDirectoryPreviewCommand
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectoryImportInterface + @"\" + "Preview" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }

        /// <summary>
        /// Appends the folder name without adding a separator, relying on
        /// BaseDirectoryImportInterface ending in a backslash. For example, 'D:\P\Interface\' gives
        /// 'D:\P\Interface\TemplatePreview\'.
        /// </summary>
        public static string BaseDirectoryTemplatePreviewCommand
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectoryImportInterface + @"TemplatePreview" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }

        /// <summary>
        /// Built with Path.Combine, so unlike most of the other getters this path has no trailing
        /// backslash. Its work-folder getter adds separators itself.
        /// </summary>
        public static string BaseDirectoryGetFieldListCommand
        {
            get
            {

                string currentDirectory = System.IO.Path.Combine(PrintEngineRuntime.BaseDirectoryImportInterface, "GetFieldList");

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }

        /// <summary>
        /// Inbox polled by HandleParameterCommands.
        /// </summary>
        public static string BaseDirectoryParameterCommand
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectoryImportInterface + @"\" + "Parameter" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }


        /// <summary>
        /// Claimed print commands wait here while HandlePrintCommands works on them. The print-file
        /// branch and DirectPrintWithBartender move them on from here.
        /// </summary>
        public static string BaseDirectoryPrintCommandWork
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectoryPrintCommand + @"\" + "work" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }

        /// <summary>
        /// Appends 'work' directly, relying on the trailing backslash of
        /// BaseDirectoryTemplatePreviewCommand. HandleTemplatePreviewCommands in turn appends the
        /// file name directly to this result.
        /// </summary>
        public static string BaseDirectoryTemplatePreviewCommandWork
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectoryTemplatePreviewCommand + "work" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }

        /// <summary>
        /// Work folder of the parameter inbox. HandleParameterCommands leaves claimed files here
        /// after processing them.
        /// </summary>
        public static string BaseDirectoryParamaterCommandWork
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectoryParameterCommand + @"\" + "work" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }

        /// <summary>
        /// Print commands that succeeded end here. Callers append the file name directly, so the
        /// trailing backslash is what separates folder and name.
        /// </summary>
        public static string BaseDirectoryPrintCommandBak
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectoryPrintCommand + @"\" + "bak" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }

        /// <summary>
        /// Print commands that failed end here. As with bak, the name is appended without a
        /// separator.
        /// </summary>
        public static string BaseDirectoryPrintCommandErr
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectoryPrintCommand + @"\" + "err" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }


        /// <summary>
        /// Work folder of the keep-alive inbox; claimed files are joined to it with Path.Combine.
        /// </summary>
        public static string BaseDirectoryKeepAliveCommandWork
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectoryKeepAliveCommand + @"\" + "work" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }

        /// <summary>
        /// Path.Combine leaves no trailing backslash here. HandleShutDownCommands joins this path
        /// to the file name with Path.Combine as well.
        /// </summary>
        public static string BaseDirectoryShutDownCommandWork
        {
            get
            {

                string currentDirectory = System.IO.Path.Combine(BaseDirectoryShutDownCommand , @"work");

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }

        /// <summary>
        /// Keep-alive commands that were answered end here. The name is appended directly.
        /// </summary>
        public static string BaseDirectoryKeepAliveCommandBak
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectoryKeepAliveCommand + @"\" + "bak" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }

        /// <summary>
        /// Shutdown commands whose process ID matched end here, just before the process exits.
        /// </summary>
        public static string BaseDirectoryShutDownCommandBak
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectoryShutDownCommand + @"\" + "bak" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }

        /// <summary>
        /// Shutdown commands with an empty Reference or another process's ID end here. The name is
        /// appended directly.
        /// </summary>
        public static string BaseDirectoryShutDownCommandErr
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectoryShutDownCommand + @"\" + "err" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }


        /// <summary>
        /// Keep-alive commands with an empty Reference end here.
        /// </summary>
        public static string BaseDirectoryKeepAliveCommandErr
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectoryKeepAliveCommand + @"\" + "err" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }

        /// <summary>
        /// Work folder of the preview inbox. The preview creators rebuild the claimed file's path
        /// from this folder and FileNameCommand.
        /// </summary>
        public static string BaseDirectoryPreviewCommandWork
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectoryPreviewCommand + @"\" + "work" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }


        /// <summary>
        /// Preview commands whose export reported an error, or whose NiceLabel preview returned
        /// null, end here.
        /// </summary>
        public static string BaseDirectoryPreviewCommandError
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectoryPreviewCommand + @"\" + "err" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }

        /// <summary>
        /// Built with Path.Combine, so the template preview loop joins names to it with
        /// Path.Combine too.
        /// </summary>
        public static string BaseDirectoryTemplatePreviewCommandError
        {
            get
            {

                string currentDirectory = System.IO.Path.Combine(BaseDirectoryTemplatePreviewCommand, "err");

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }

        /// <summary>
        /// Preview commands with a confirmed image end here.
        /// </summary>
        public static string BaseDirectoryPreviewCommandBak
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectoryPreviewCommand + @"\" + "bak" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }

        /// <summary>
        /// Template preview commands whose BarTender export reported no error end here.
        /// </summary>
        public static string BaseDirectoryTemplatePreviewCommandBak
        {
            get
            {

                string currentDirectory = System.IO.Path.Combine(BaseDirectoryTemplatePreviewCommand , "bak");

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }

        /// <summary>
        /// Work folder of the field list inbox. HandleGetFieldListCommands leaves claimed files
        /// here.
        /// </summary>
        public static string BaseDirectoryGetFieldListCommandWork
        {
            get
            {

                string currentDirectory = PrintEngineRuntime.BaseDirectoryGetFieldListCommand + @"\" + "work" + @"\";

                if (!Directory.Exists(currentDirectory))
                {
                    Directory.CreateDirectory(currentDirectory);
                }
                return currentDirectory;
            }
        }

        /// <summary>
        /// Null until StartUpBartender assigns a started engine. In the other modes it stays null.
        /// </summary>
        private static  Seagull.BarTender.Print.Engine _CurrentBartenderEngine = null;

        public static Seagull.BarTender.Print.Engine CurrentBartenderEngine
        {
            get
            {   
                return _CurrentBartenderEngine;
            }
            set { _CurrentBartenderEngine = value; }
        }


        /// <summary>
        /// Null until StartUpNicelabel has initialized the SDK engine. CreatePreviewWithNicelabel
        /// uses this null test as its gate.
        /// </summary>
        private static IPrintEngine _CurrentNicelabelEngine = null;

        public static IPrintEngine CurrentNicelabelEngine
        {
            get
            {
                return _CurrentNicelabelEngine;
            }
            set { _CurrentNicelabelEngine = value; }
        }

        /// <summary>
        /// Shared template cache of the polling threads. Each thread holds TemplateLock while it
        /// handles a command, as the cache and the current document are used by one job at a time.
        /// </summary>
        private static TemplateList _OpenTemplateList = null;

        /// <summary>
        /// Held by HandlePrintCommands, HandlePreviewCommands, HandleTemplatePreviewCommands,
        /// HandleGetFieldListCommands and HandleParameterCommands while they handle a command. The
        /// keep-alive and shutdown loops do not take it, so they can run while a job holds it.
        /// </summary>
        private static readonly object TemplateLock = new object();

        /// <summary>
        /// Created on first read. AddAndLoadTemplate adds entries, and CheckTemplateAlreadyOpen and
        /// GetTemplate look them up by file name.
        /// </summary>
        public static TemplateList OpenTemplateList 
        {
            get
            {
                if (_OpenTemplateList == null)
                {
                    _OpenTemplateList = new TemplateList();
                }
                return _OpenTemplateList;
            }

            set { _OpenTemplateList = value; }
        }



        /// <summary>
        /// Stamps the open time and the file's last-write time on iTemplate, opens the file with
        /// the current mode's engine, and appends the template to OpenTemplateList. Engine open
        /// failures are logged inside each case and the template is still added, so the cache can
        /// hold an entry with no open document. The same object is returned in every case.
        /// </summary>
        public static Template  AddAndLoadTemplate(Template iTemplate )
        {

            iTemplate.OpenTemplateFileTS = DateTime.Now;

            try
            {
                // The last-write time stored here is what later lookups compare against; any later
                // change to the file makes CheckTemplateAlreadyOpen treat this entry as stale. If
                // this call throws, the open and the Add are skipped and the outer catch runs.
                iTemplate.LastModifiedTemplateFileTS = System.IO.File.GetLastWriteTime(iTemplate.FileName);

                LogEntry logEntry = new LogEntry(LogEntryTypeEnum.print,
                                                          "Vorlage wird geöffnet" + iTemplate.FileName);
                PrintEngineRuntime.LogHandler.AddLogEntry(logEntry);

                switch (PrintEngineRuntime.SoftwareEnum)
                {
                    case SoftwareEnum.PrintTagDesign:
                       // A null result keeps whatever PrintTagLabel the template already had.
                       PrintTagLabel printLabel = PrintTagLabel.LoadPrintTagLabelFromFile(iTemplate.FileName);
                        if (printLabel !=null)
                        {
                            iTemplate.PrintTagLabel = printLabel;
                        }
                        
                        break;

                    case SoftwareEnum.Bartender:

                        try
                        {

                            // Opens the file in the running BarTender engine. The document stays
                            // open there until RemoveOpenDocumentfromBartenderEngine closes it.
                            iTemplate.LabelFormat = PrintEngineRuntime.CurrentBartenderEngine.Documents.Open(iTemplate.FileName);

                        }
                        catch (Exception ex)
                        {

                            LogEntry msgX = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                                                "Fehler: Vorlage konnte nicht geöffnet werden: " + iTemplate.FileName + Environment.NewLine + ex.Message);
                            PrintEngineRuntime.LogHandler.AddLogEntry(msgX);
                            
                        }



                        break;

                    case SoftwareEnum.Nicelabel:
                        try
                        {
                            iTemplate.NiceLabelTemplate = PrintEngineRuntime.CurrentNicelabelEngine.OpenLabel ( iTemplate.FileName);
                        }
                        catch (Exception ex)
                        {

                            LogEntry msgX = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                                                "Fehler: Vorlage konnte nicht geöffnet werden: " + iTemplate.FileName + Environment.NewLine + ex.Message);
                            PrintEngineRuntime.LogHandler.AddLogEntry(msgX);

                        }



                        break;

                    case SoftwareEnum.unspecific:
                        break;
                }

                // The template is added after the open attempt, whatever its outcome.
                PrintEngineRuntime.OpenTemplateList.Add(iTemplate);
            }
            catch (Exception ex)
            {
                LogEntry logEntry = new LogEntry(LogEntryTypeEnum.system,
                                                   "Fehler beim öffnen der Labelvorlage:" + iTemplate.FileName + Environment.NewLine + "Fehler: " + ex.Message);
                PrintEngineRuntime.LogHandler.AddLogEntry(logEntry);
            }





            return iTemplate;
        }

        /// <summary>
        /// Compares full paths with exact, case-sensitive string equality, unlike the file-name
        /// lookups elsewhere. It checks every open document and returns true if any one matches.
        /// </summary>
        public static bool IsBartenderFileOpen(string filePath)
        {

            bool bolResult = false;

            foreach (LabelFormatDocument item in PrintEngineRuntime.CurrentBartenderEngine.Documents)
            {
                if (item.FileName == filePath)
                {
                    bolResult = true;
                }
            }

            return bolResult;
        }


        /// <summary>
        /// Closes every open BarTender document whose file name, without folder, equals that of
        /// filePath, discarding unsaved changes. The return value is false in every case.
        /// </summary>
        public static bool RemoveOpenDocumentfromBartenderEngine(string filePath)
        {

            bool result = false;

            string fileNameByPath = Path.Combine(filePath);
            string fileNameCaption = Path.GetFileName(filePath);

            LogEntry msg1 = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                               "Vorlagen Cache(" + PrintEngineRuntime.CurrentBartenderEngine.Documents.Count.ToString() + ") wird durchsucht:" + Environment.NewLine + "Nach Datei:" + Environment.NewLine + fileNameCaption);
            PrintEngineRuntime.LogHandler.AddLogEntry(msg1);


            foreach (LabelFormatDocument item in PrintEngineRuntime.CurrentBartenderEngine.Documents)
            {
                string currentFile = Path.Combine(item.FileName);
                string currentFileCaption = Path.GetFileName(item.FileName);

                LogEntry msg2 = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                   "Überprüfe Datei: " + currentFileCaption);
                PrintEngineRuntime.LogHandler.AddLogEntry(msg2);


                if (currentFileCaption == fileNameCaption)
                {

                    LogEntry msg3 = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                       "Vorlage wird geschlossen: " + filePath);
                    PrintEngineRuntime.LogHandler.AddLogEntry(msg3);


                    // DoNotSaveChanges keeps field values set by earlier jobs out of the template
                    // file on disk.
                    PrintEngineRuntime.CurrentBartenderEngine.Documents.Close(currentFile, SaveOptions.DoNotSaveChanges);
                }
            }

            return result;
           
        }


        /// <summary>
        /// Lists documents from the NiceLabel document storage under a fixed folder, with the flag
        /// argument set to true, and looks for the same file name. The return value is false in
        /// every case.
        /// </summary>
        public static bool RemoveOpenDocumentfromNicelabelEngine(string filePath)
        {

            bool result = false;

            string fileNameByPath = Path.Combine(filePath);
            string fileNameCaption = Path.GetFileName(filePath);

            LogEntry msg1 = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                               "Vorlagen Cache(" + PrintEngineRuntime.CurrentBartenderEngine.Documents.Count.ToString() + ") wird durchsucht:" + Environment.NewLine + "Nach Datei:" + Environment.NewLine + fileNameCaption);
            PrintEngineRuntime.LogHandler.AddLogEntry(msg1);

            NiceLabel.SDK.IDocumentStorage storage = PrintEngineRuntime.CurrentNicelabelEngine.GetDocumentStorage();
            NiceLabel.SDK.IDocumentCollection   documents =  storage.GetDocuments(@"C:\Labelvorlage",true);

            foreach (NiceLabel.SDK.IDocument item in documents )
            {
                string currentFile = System.IO.Path.Combine(item.FileName);
                string currentFileCaption = System.IO.Path.GetFileName(item.FileName);

                LogEntry msg2 = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                   "Überprüfe Datei: " + currentFileCaption);
                PrintEngineRuntime.LogHandler.AddLogEntry(msg2);


                if (currentFileCaption == fileNameCaption)
                {

                    LogEntry msg3 = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                       "Vorlage wird geschlossen: " + filePath);
                    PrintEngineRuntime.LogHandler.AddLogEntry(msg3);


                    PrintEngineRuntime.CurrentBartenderEngine.Documents.Close(currentFile, SaveOptions.DoNotSaveChanges);
                }
            }

            return result;

        }

        /// <summary>
        /// Scans all open BarTender documents and returns the last one whose file name, without
        /// folder, matches; returns null when none does. Two open files with the same name in
        /// different folders cannot be told apart here.
        /// </summary>
        public static LabelFormatDocument GetLabelFormatDocument(string filePath)
        {
            LabelFormatDocument result = null;


            string fileNameCaption = Path.GetFileName(filePath);


            foreach (LabelFormatDocument item in PrintEngineRuntime.CurrentBartenderEngine.Documents)
            {
                string currentFileCaption = Path.GetFileName(item.FileName);

                if (currentFileCaption == fileNameCaption)
                {
                    result =  item; 
                }
              
            }

            return result;
        }

        /// <summary>
        /// iFilePath is the template's full path; the cache is matched by file name only.
        /// </summary>
        /// <param name="iFilePath"></param>
        /// <returns></returns>

        public static Template CheckTemplateAlreadyOpen(string iFilePath)
        {
            // The method returns inside the loop on a fresh cache hit or on a successful reopen.
            // In every other case, including a stale PrintTagDesign entry or a failed reopen,
            // control reaches the block after the loop, where the file is opened anew and added to
            // the cache.
            bool itemExists = false;
            Template itemToReturn = null;

            foreach (Template item in PrintEngineRuntime.OpenTemplateList)
            {



                string labelFile1 = Path.GetFileName(item.FileName);
                string labelFile2 = Path.GetFileName(iFilePath);

                // Matching ignores the folder: a request for 'E:\B\x.btw' hits a cached
                // 'D:\A\x.btw', and the timestamp test then decides between fresh and stale.
                if (labelFile2  == labelFile1)
                {

                    // The time is read from the requested path, not from the cached one, and must
                    // equal the stored time exactly. Any newer write counts as stale.
                    DateTime lastModified = System.IO.File.GetLastWriteTime(iFilePath);
                    DateTime lastModifiedCache = item.LastModifiedTemplateFileTS ;

                    if (lastModified == lastModifiedCache)
                    {

                        LogEntry msg = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                          "Vorlage ist noch gültig(" + lastModifiedCache.ToString("dd.MM.yyyy HH:mm:ss") + iFilePath);
                        PrintEngineRuntime.LogHandler.AddLogEntry(msg);

                        //Wenn Datum passt dann Template

                        Template  cachedTemplate = null;

                        // In Bartender mode the shared current document is pointed at the open
                        // document of that name before the cached template is returned.
                        switch (PrintEngineRuntime.SoftwareEnum)
                        {

                            case SoftwareEnum.PrintTagDesign:
                                
                               cachedTemplate = PrintEngineRuntime.OpenTemplateList.GetTemplate(iFilePath);
                            break;

                            case SoftwareEnum.Bartender:

                                PrintEngineRuntime.CurrentBartenderHandler.CurrentBartenderLabelFormat  =  PrintEngineRuntime.GetLabelFormatDocument(iFilePath);
                                cachedTemplate = PrintEngineRuntime.OpenTemplateList.GetTemplate( iFilePath);
                                break;

                            case SoftwareEnum.Nicelabel:
                               cachedTemplate = PrintEngineRuntime.OpenTemplateList.GetTemplate(iFilePath);
                                break;

                            case SoftwareEnum.unspecific:

                                break;
                       

                    }
                        
                        // Returns from inside the loop. In unspecific mode cachedTemplate stays
                        // null, so null is returned.
                        return cachedTemplate;
                        



                    }
                    else
                    {

                        LogEntry msg = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                            "Vorlage ist nicht mehr gültig und wird geschlossen:" + iFilePath + Environment.NewLine + "Neue Datei:" + lastModified.ToString("dd.MM.yyyy HH:mm:ss") + Environment.NewLine + "Alte Datei:" + lastModifiedCache.ToString("dd.MM.yyyy HH:mm:ss"));
                        PrintEngineRuntime.LogHandler.AddLogEntry(msg);


                        //Datei ist im Cache aber nicht mehr aktuell, dass heißt muss von neu geöffnet werden!

                        switch (PrintEngineRuntime.SoftwareEnum)
                        {
                            case SoftwareEnum.PrintTagDesign:
                                break;

                            case SoftwareEnum.Bartender:

                                try
                                {

                                    // Closes the old document of that name before
                                    // AddAndLoadTemplate opens the file again.
                                    PrintEngineRuntime.RemoveOpenDocumentfromBartenderEngine(iFilePath);

                                    LogEntry msgReopen = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                               "Vorlage wird ernuet geöffnet: " + iFilePath);
                                    PrintEngineRuntime.LogHandler.AddLogEntry(msgReopen);



                                    // The cached object itself is passed in, so its timestamps and
                                    // LabelFormat are refreshed in place. The shared current
                                    // document is then pointed at the new LabelFormat.
                                    Template newTemplate = PrintEngineRuntime.AddAndLoadTemplate(item);

                                    //Setzen wenn Vorlage nu öffnen


                                    PrintEngineRuntime.CurrentBartenderHandler.CurrentBartenderLabelFormat = newTemplate.LabelFormat;

                                    return newTemplate;

                                }
                                catch (Exception ex)
                                {
                                    // On failure the loop continues with the remaining entries. If
                                    // no later entry hits, the file is opened anew after the loop.
                                    LogEntry msgEx = new Model.LogEntry(Model.LogEntryTypeEnum.system, "Fehler beim erneuten öffnen er Bartender Vorlage:" + ex.Message);
                                    LogHandler.AddLogEntry(msgEx);
                                }

                                break;

                            case SoftwareEnum.Nicelabel:

                                try
                                {

                                    PrintEngineRuntime.RemoveOpenDocumentfromNicelabelEngine(iFilePath);

                                    LogEntry msgReopen = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                               "Vorlage wird ernuet geöffnet: " + iFilePath);
                                    PrintEngineRuntime.LogHandler.AddLogEntry(msgReopen);
                                    // As in the Bartender case, AddAndLoadTemplate refreshes the
                                    // cached object in place, and that object is returned.
                                    Template newTemplate = PrintEngineRuntime.AddAndLoadTemplate(item);

                                    NiceLabel.SDK.ILabel  reopenedLabel = PrintEngineRuntime.CurrentNicelabelEngine.OpenLabel( item.FileName);
                                    return newTemplate;

                                }
                                catch (Exception ex)
                                {
                                    LogEntry msgEx = new Model.LogEntry(Model.LogEntryTypeEnum.system, "Fehler beim erneuten öffnen er Bartender Vorlage:" + ex.Message);
                                    LogHandler.AddLogEntry(msgEx);
                                }
                                break;

                            case SoftwareEnum.unspecific:
                                break;
                        }

                    }

                }
            }

            if (!itemExists)
            {


                //Vorlage initial öffnen

                LogEntry msg = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                    "Vorlage initial öffnen... " + iFilePath);
                PrintEngineRuntime.LogHandler.AddLogEntry(msg);

                Template template = new Template( TemplateTypeEnum.Bartender);

                // A new cache entry is created for the requested path and loaded with the current
                // mode's engine.
                template.FileName = iFilePath;

                template = PrintEngineRuntime.AddAndLoadTemplate(template);

                //Setzen wenn Vorlage nu öffnen


                switch (PrintEngineRuntime.SoftwareEnum)
                {
                    case SoftwareEnum.PrintTagDesign:
                        break;

                    case SoftwareEnum.Bartender:
                        {
                            // Only Bartender mode updates the shared current document here; the
                            // other modes leave it as it was.
                            PrintEngineRuntime.CurrentBartenderHandler.CurrentBartenderLabelFormat = template.LabelFormat;
                        }
                        break;
                    case SoftwareEnum.Nicelabel:
                        break;
                    case SoftwareEnum.unspecific:
                        break;
                }

                itemToReturn = template;

            }

            return itemToReturn;

        }

        /// <summary>
        /// Null until Startup creates it. Nearly every method here logs through it, so none of them
        /// may run before that point.
        /// </summary>
        private static LogHandler _LogHandler;

        public static LogHandler LogHandler
        {
            get { return _LogHandler; }
            set { _LogHandler = value; }
        }

         /// <summary>
         /// Deletes every file under BaseDirectory, in all subfolders, whose last write is more
         /// than 31 days ago, skipping any path that contains 'LogFiles'. Because the test checks
         /// the full path, a BaseDirectory whose own path contains 'LogFiles' would exclude every
         /// file. Folders are left in place, and a file that cannot be deleted is logged and
         /// skipped.
         /// </summary>
         public  static void ReorganizeFiles()
        {


            LogEntry msg3 = new Model.LogEntry(Model.LogEntryTypeEnum.system,
                                               "Start Bereinigung(Älter als 31 Tage) Verzeichnisse....");
            PrintEngineRuntime.LogHandler.AddLogEntry(msg3);

            string basePath =  PrintEngineRuntime.BaseDirectory;
            string[] files = System.IO.Directory.GetFiles(basePath, "*", System.IO.SearchOption.AllDirectories);

            foreach (string item in files)
            {

                bool logFileDir = item.Contains("LogFiles");

                if (!logFileDir)
                {

                    DateTime nowTS = DateTime.Now;

                    // maximum age of files
                    TimeSpan maxAge = new TimeSpan(31, 0, 0, 0);

                    FileInfo fileInfo = new FileInfo(item);

                    // For example, a file last written 31 days and one hour ago is deleted, while
                    // one written 30 days ago is kept.
                    DateTime minDateAllowed = nowTS - maxAge;

                    if (fileInfo.LastWriteTime < minDateAllowed)
                    {

                        // The age test uses the last write time, but this log line shows the
                        // creation time.
                        LogEntry msg = new Model.LogEntry(Model.LogEntryTypeEnum.system,
                                                             "Lösche alte Datei(Erstellungszeitpunkt:" + fileInfo.CreationTime.ToString("dd.MM.yyyy HH:mm:ss") + ") :" + item);
                        PrintEngineRuntime.LogHandler.AddLogEntry(msg);

                        try
                        {
                            System.IO.File.Delete(item);
                        }
                        catch (Exception ex)
                        {

                            LogEntry msgEx = new Model.LogEntry(Model.LogEntryTypeEnum.system,
                                                                "Fehler beim löschen der Datei" + item + Environment.NewLine + ex.Message);
                            PrintEngineRuntime.LogHandler.AddLogEntry(msgEx);

                        }
                    }

                }


            }

            LogEntry msg4 = new Model.LogEntry(Model.LogEntryTypeEnum.system,
                                                  "Ende Bereinigung Verzeichnisse.");
            PrintEngineRuntime.LogHandler.AddLogEntry(msg4);
        }

        /// <summary>
        /// Busy flag shared by StartOutput, StartOutputError and KeepAliveOutput. Each of them
        /// writes nothing while it is true and sets it around its own write; the keep-alive and
        /// shutdown loops also set or clear it.
        /// </summary>
        public static bool KeepAliveIsRunning { get; set; }

        /// <summary>
        /// Writes a Startup_*.json file into the Start folder with the process ID, status text,
        /// readiness, timestamp, base path and label software details. Does nothing while
        /// KeepAliveIsRunning is true.
        /// </summary>
        public static void StartOutput(PrintSoftwareSystemEnum iPrintSoftwareSystemEnum)
        {
            if (!PrintEngineRuntime.KeepAliveIsRunning)
            {

                DateTime dtActual = DateTime.Now;

                PrintEngineRuntime.KeepAliveIsRunning = true;

                string startupFile = @"Startup_" + dtActual.ToString("dd_MM_yyyy_ss_mm_ss") + ".json";
                string fileTosave = System.IO.Path.Combine(PrintEngineRuntime.BaseDirectoryStart, startupFile);


                // A shutdown command must carry this process ID; HandleShutDownCommands rejects
                // any other.
                int currentProcessID = Process.GetCurrentProcess().Id;
                string status = PrintEngineRuntime.StatusLabel();
                bool engineIsOk = PrintEngineRuntime.EngineIsReady2Work();

                IF_StartPrintEngine startObject = new IF_StartPrintEngine();

                startObject.Type = iPrintSoftwareSystemEnum.ToString();
                startObject.ProcessID = currentProcessID;
                startObject.Status = status;
                startObject.EngineIsReady2Work = engineIsOk;
                startObject.KeepAliveTS = DateTime.Now;
                startObject.BasePath = PrintEngineRuntime.BaseDirectory;

                IF_LabelPrintSoftware labelSoftware = new IF_LabelPrintSoftware();


                // The open document count and version are filled only for a live BarTender engine
                // with a document collection. Otherwise the object keeps its defaults.
                if (PrintEngineRuntime.CurrentBartenderEngine != null && Model.PrintEngineRuntime.CurrentBartenderEngine.IsAlive && Model.PrintEngineRuntime.CurrentBartenderEngine.Documents != null)
                {
                    labelSoftware.OpenDocuments = PrintEngineRuntime.CurrentBartenderEngine.Documents.Count;
                    labelSoftware.Version = PrintEngineRuntime.CurrentBartenderEngine.FullVersion;
                }

                // For PrintTagDesign the version comes from Tools.GetVersion and replaces any
                // BarTender version set above.
                if (iPrintSoftwareSystemEnum == PrintSoftwareSystemEnum.PrintTagDesign)
                {
                    labelSoftware.Version = Tools.GetVersion;
                }


                startObject.LabelPrintSoftware = labelSoftware;

                string output = JsonConvert.SerializeObject(startObject);
                System.IO.File.WriteAllText(fileTosave, output);

                PrintEngineRuntime.KeepAliveIsRunning = false;
            }

        }

        /// <summary>
        /// Writes a Startup_*.json with the same shape as StartOutput, but marks the engine as not
        /// ready, puts the given error text in Status, and reports zero open documents and an empty
        /// version. No engine object is touched.
        /// </summary>
        public static void StartOutputError(PrintSoftwareSystemEnum iPrintSoftwareSystemEnum,
                                            string iErrorText)
        {
            if (!PrintEngineRuntime.KeepAliveIsRunning)
            {

                DateTime nowTS = DateTime.Now;

                PrintEngineRuntime.KeepAliveIsRunning = true;

                string startupFile = @"Startup_" + nowTS.ToString("dd_MM_yyyy_ss_mm_ss") + ".json";
                string fileTosave = PrintEngineRuntime.BaseDirectoryStart + @"\" + startupFile;


                int currentProcessID = Process.GetCurrentProcess().Id;
                bool engineIsOk = false;

                IF_StartPrintEngine startObject = new IF_StartPrintEngine();

                startObject.Type = iPrintSoftwareSystemEnum.ToString();
                startObject.ProcessID = currentProcessID;
                startObject.Status = iErrorText; //Übergebener Fehlertext
                startObject.EngineIsReady2Work = engineIsOk;
                startObject.KeepAliveTS = DateTime.Now;
                startObject.BasePath = PrintEngineRuntime.BaseDirectory;

                IF_LabelPrintSoftware labelSoftware = new IF_LabelPrintSoftware();

                labelSoftware.OpenDocuments = 0;
                labelSoftware.Version = "";

                startObject.LabelPrintSoftware = labelSoftware;

                string output = JsonConvert.SerializeObject(startObject);
                System.IO.File.WriteAllText(fileTosave, output);

                PrintEngineRuntime.KeepAliveIsRunning = false;
            }

        }

        /// <summary>
        /// Writes a KeepAlive_*.json status file into the KeepAlive output folder. In Bartender
        /// mode it also records the license server connections as address and port, plus the engine
        /// version. Does nothing while KeepAliveIsRunning is true.
        /// </summary>
        public static void KeepAliveOutput()
        {
           if (! PrintEngineRuntime.KeepAliveIsRunning)
            {
                DateTime nowTS = DateTime.Now;

                PrintEngineRuntime.KeepAliveIsRunning = true;

                string keepAliveFileCommand = @"KeepAlive_" + nowTS.ToString("dd_MM_yyyy_ss_mm_ss") + ".json";
                string fileTosaveCommand = PrintEngineRuntime.BaseDirectoryKeepAlive + @"\" + keepAliveFileCommand;

                string licenseserverPreferredConnection = "";
                string licenseserverAlternateConnection = "";
                string version = "";


                switch (PrintEngineRuntime.SoftwareEnum)
                {
                    case SoftwareEnum.PrintTagDesign:
                        
                        break;

                    case SoftwareEnum.Bartender:
                        // Each call adds another subscription. The StartUp methods each call this
                        // method once.
                        PrintEngineRuntime.CurrentBartenderEngine.CommandLineCompleted += CurrentBartenderEngine_CommandLineCompleted;
                        // Each connection is joined as address, colon, port; for example an
                        // address 'srv1' with port 1234 gives 'srv1:1234'.
                        licenseserverPreferredConnection = PrintEngineRuntime.CurrentBartenderEngine.LicenseServer.PreferredConnection.Address + ":" + PrintEngineRuntime.CurrentBartenderEngine.LicenseServer.PreferredConnection.Port;
                        licenseserverAlternateConnection = PrintEngineRuntime.CurrentBartenderEngine.LicenseServer.AlternateConnection.Address + ":" + PrintEngineRuntime.CurrentBartenderEngine.LicenseServer.AlternateConnection.Port;
                        version = PrintEngineRuntime.CurrentBartenderEngine.FullVersion;
                        break;

                    case SoftwareEnum.Nicelabel:
                        break;

                    case SoftwareEnum.unspecific:
                        break;
                }




                int currentProcessID = Process.GetCurrentProcess().Id;



                BartenderEngine.Model.KeepAlive keepAliveObjektCommand = new BartenderEngine.Model.KeepAlive();

                keepAliveObjektCommand.ProcessID = currentProcessID;
                keepAliveObjektCommand.ProcessIDLabelSoftware = version;
                keepAliveObjektCommand.LicenseServerPreferredConnection = licenseserverPreferredConnection;
                keepAliveObjektCommand.LicenseServerAlternateConnection = licenseserverAlternateConnection;


                keepAliveObjektCommand.Status = PrintEngineRuntime.StatusLabel();
                keepAliveObjektCommand.EngineIsReady2Work = PrintEngineRuntime.EngineIsReady2Work();
                keepAliveObjektCommand.KeepAliveTS = DateTime.Now;
                keepAliveObjektCommand.BasePath = PrintEngineRuntime.BaseDirectory;

                IF_LabelPrintSoftware labelSoftware = new IF_LabelPrintSoftware();

                if (PrintEngineRuntime.CurrentBartenderEngine != null && PrintEngineRuntime.CurrentBartenderEngine.IsAlive && PrintEngineRuntime.CurrentBartenderEngine.Documents != null)
                {
                    labelSoftware.OpenDocuments = PrintEngineRuntime.CurrentBartenderEngine.Documents.Count;
                    labelSoftware.Version = PrintEngineRuntime.CurrentBartenderEngine.FullVersion;
                }


                keepAliveObjektCommand.LabelPrintSoftware = labelSoftware;



                string outputCommand = JsonConvert.SerializeObject(keepAliveObjektCommand);
                System.IO.File.WriteAllText(fileTosaveCommand, outputCommand);


                PrintEngineRuntime.KeepAliveIsRunning = false;
            }

        }

        private static void CurrentBartenderEngine_CommandLineCompleted(object sender, CommandLineCompletedEventArgs e)
        {
            bool test = true;
        }

        /// <summary>
        /// PrintTagDesign and Nicelabel count as ready without any check. Bartender is ready only
        /// while its engine reports IsAlive, and unspecific is never ready. In Bartender mode the
        /// engine must already be assigned.
        /// </summary>
        public static bool EngineIsReady2Work()
        {

            bool result = false;


            switch (PrintEngineRuntime.SoftwareEnum)
            {
                case SoftwareEnum.PrintTagDesign:
                    result = true;
                    break;

                case SoftwareEnum.Bartender:
                    if (PrintEngineRuntime.CurrentBartenderEngine.IsAlive)
                    {
                        result = true;
                    }
                    break;

                case SoftwareEnum.Nicelabel:
                    result = true;
                    break;

                case SoftwareEnum.unspecific:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Returns a fixed status text for PrintTagDesign, and an online or offline text for
        /// Bartender based on IsAlive. Nicelabel and unspecific return an empty string.
        /// </summary>
        public static string StatusLabel()
        {
            string result = "";

            switch (PrintEngineRuntime.SoftwareEnum)
            {
                case SoftwareEnum.PrintTagDesign:
                    result = "PrintTag Designer ist online";
                    break;
                case SoftwareEnum.Bartender:


                    if (PrintEngineRuntime.CurrentBartenderEngine.IsAlive)
                    {
                        result = "Bartender ist online";
                    }
                    else
                    {
                        result = "Bartender ist offline";
                    }
                    break;
                case SoftwareEnum.Nicelabel:
                    break;
                case SoftwareEnum.unspecific:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Unlike the other loops, the whole polling loop sits inside one try. Any exception that
        /// escapes the per-file handling, including the rethrow after a failed shutdown move, ends
        /// shutdown handling for the rest of the process after one log line.
        /// </summary>
        public static void HandleShutDownCommands(int iLoopSpeed)
        {
            try
            {
                while (true)
                {
                    DateTime nowTS = DateTime.Now;

                    // Only files directly in the ShutDown inbox are listed; the work, bak and err
                    // subfolders are not scanned.
                    string[] files = System.IO.Directory.GetFiles(PrintEngineRuntime.BaseDirectoryShutDownCommand);

                    foreach (string item in files)
                    {




                        string fileNameCommand = System.IO.Path.GetFileName(item);

                        // A string from Tools.RandomString of length three plus an underscore is
                        // put in front of the name, so for example 'stop.json' becomes
                        // 'abc_stop.json' in work, bak or err.
                        string filePrefix = Tools.RandomString(3) + "_";

                        string fileNameCommandNew = filePrefix + fileNameCommand;

                        string currentCommandFileWork = PrintEngineRuntime.BaseDirectoryShutDownCommandWork;
                        string currentCommandFileBak = PrintEngineRuntime.BaseDirectoryShutDownCommandBak;
                        string currentCommandFileErr = PrintEngineRuntime.BaseDirectoryShutDownCommandErr;

                        string currentPath = System.IO.Path.Combine(PrintEngineRuntime.BaseDirectoryShutDownCommandWork, fileNameCommandNew);

                        string targetPath = "";

                        //Logging
                        LogEntry logEntry = new LogEntry(LogEntryTypeEnum.system,
                                                            "Verarbeite Datei: " + item);

                        PrintEngineRuntime.LogHandler.AddLogEntry(logEntry);

                        LogEntry logEntryWork = new LogEntry(LogEntryTypeEnum.system,
                                                            "Verschiebe Datei ins Arbeitsverzeichnis: " + currentCommandFileWork);
                        PrintEngineRuntime.LogHandler.AddLogEntry(logEntryWork);

                        PrintEngineCommand printEngineCommand;
                        try
                        {
                            // Moving the file first claims it, so the next poll does not see it
                            // again. If the move fails, the file is left for the next poll; one
                            // that cannot be read stays in work.
                            File.Move(item, currentPath);

                            string json = System.IO.File.ReadAllText(currentPath);

                            printEngineCommand = (PrintEngineCommand)JsonConvert.DeserializeObject(json, Type.GetType("PrintEngine.Model.PrintEngineCommand"));
                        }
                        catch (Exception ex)
                        {

                            LogEntry logEntryW = new LogEntry(LogEntryTypeEnum.system,
                                                    "Fehler: " + ex.Message);
                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntryW);
                            continue;
                        }

                        // Reference is required. Without it the command goes to err and nothing
                        // else is checked.
                        if (string.IsNullOrEmpty(printEngineCommand.Reference))
                        {
                            LogEntry logEntrynNoReference = new LogEntry(LogEntryTypeEnum.system,
                                                                         "Fehler: Feld 'Reference' darf nicht leer sein");
                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntrynNoReference);
                            //Verschieben
                            try
                            {
                                targetPath = currentCommandFileErr + fileNameCommandNew;

                                File.Move(currentPath, targetPath);
                            }
                            catch (Exception)
                            {

                                LogEntry logEntryWM = new LogEntry(LogEntryTypeEnum.system,
                                                                       "Fehler: Datei " + currentPath + " konnte nicht verschoben werden(Ziel:" + targetPath);
                                PrintEngineRuntime.LogHandler.AddLogEntry(logEntryWM);
                            }
                        }
                        else
                        {
                            // A file in this inbox with any other CommandType is only logged and
                            // stays in the work folder.
                            if (printEngineCommand.CommandTypeEnum == CommandTypeEnum.ShutDown)
                            {


                                LogEntry logEntry3 = new LogEntry(LogEntryTypeEnum.print,
                                                                  "Referenz: " + printEngineCommand.Reference);

                                PrintEngineRuntime.LogHandler.AddLogEntry(logEntry3);


                                //Übergebene Prozess status überprüfen, wenn hier i.O dann Abbruch der Engine

                                int processId = Process.GetCurrentProcess().Id;

                                // The command must name this process. For example, a file carrying
                                // 4120 read by a process whose ID is 3988 is moved to err, so one
                                // instance does not stop another that shares the folder.
                                if (printEngineCommand.ProcessID == processId)
                                {

                                    LogEntry logEntry2 = new LogEntry(LogEntryTypeEnum.print,
                                                                              "ShutDown wird durchgeführt... .");
                                    PrintEngineRuntime.LogHandler.AddLogEntry(logEntry2);

                                    //Kommando ausführen

                                    switch (PrintEngineRuntime.SoftwareEnum)
                                    {
                                        case SoftwareEnum.PrintTagDesign:
                                            break;
                                        case SoftwareEnum.Bartender:
                                            
                                            // The engine is stopped before the command file is
                                            // moved, so a move failure below happens with the
                                            // engine already down.
                                            PrintEngineRuntime.CurrentBartenderEngine.Stop();
                                            
                                            break;
                                        case SoftwareEnum.Nicelabel:
                                            PrintEngineRuntime.CurrentNicelabelEngine.Shutdown();
                                            break;
                                        case SoftwareEnum.unspecific:
                                            break;
                                    }


                                    try
                                    {


                                        targetPath = currentCommandFileBak + fileNameCommandNew;

                                        // After the move there is no file at the work path.
                                        // File.Delete does not throw for a path with no file, so
                                        // the next line does nothing.
                                        System.IO.File.Move(currentPath, targetPath);
                                        System.IO.File.Delete(currentPath);


                                        LogEntry logEntry4 = new LogEntry(LogEntryTypeEnum.system,
                                                                                       "Shutdown wurde durchgeführt. Übergebene Prozess ID: " + printEngineCommand.ProcessID.ToString());
                                        PrintEngineRuntime.LogHandler.AddLogEntry(logEntry4);

                                        // Environment.Exit ends the whole process immediately,
                                        // including the other polling loops wherever they are in
                                        // their current command.
                                        Environment.Exit(0);


                                    }
                                    catch (Exception ex)
                                    {

                                        LogEntry logEntry6 = new LogEntry(LogEntryTypeEnum.system,
                                                                                      "Fehler beim Shutdown: " + ex.Message);
                                        PrintEngineRuntime.LogHandler.AddLogEntry(logEntry6);
                                        // The rethrow reaches the outer catch, which logs once and
                                        // ends this loop. At that point the engine has already
                                        // been stopped.
                                        throw;
                                    }

                                }
                                else
                                {
                                    LogEntry logEntry5 = new LogEntry(LogEntryTypeEnum.system,
                                                                                   "Fehler: Shutdown kann nicht durchgeführt werden. Übergebene Prozess ID: " + printEngineCommand.ProcessID.ToString() + ") passt nicht zur eigenen Prozess ID: " + processId.ToString());
                                    PrintEngineRuntime.LogHandler.AddLogEntry(logEntry5);

                                    LogEntry msgDebug = new Model.LogEntry(Model.LogEntryTypeEnum.system,
                                                                                   "Quelle" + currentPath + Environment.NewLine + "Ziel:" + targetPath);


                                    // Rejected commands go to err under the same prefixed name.
                                    targetPath = currentCommandFileErr + fileNameCommandNew;
                                    //Datei verschieben

                                    try
                                    {
                                        File.Move(currentPath, targetPath);
                                    }
                                    catch (Exception ex)
                                    {

                                        LogEntry logEntryM = new LogEntry(LogEntryTypeEnum.system,
                                                                                       "Fehler: " + ex.Message);
                                        PrintEngineRuntime.LogHandler.AddLogEntry(logEntryM);
                                    }
                                }
                            }
                            else
                            {
                                LogEntry logEntryCommandType = new LogEntry(LogEntryTypeEnum.system,
                                                                 "Fehler! Command Parameter 'CommandType' fehlt oder ist falsch gesetzt.");
                                PrintEngineRuntime.LogHandler.AddLogEntry(logEntryCommandType);
                            }
                        }

                        PrintEngineRuntime.KeepAliveIsRunning = false;
                    }

                    System.Threading.Thread.Sleep(iLoopSpeed);
                }

            }
            catch (Exception ex)
            {
                LogEntry msg = new Model.LogEntry(Model.LogEntryTypeEnum.system,
                                     "Fehler!!!!!!!!!! Shutdown Handler!:" + ex.Message);
                PrintEngineRuntime.LogHandler.AddLogEntry(msg);
            }


        }



        /// <summary>
        /// Answers keep-alive requests: each valid command produces a
        /// KeepAlive_&lt;reference&gt;_&lt;stamp&gt;.json status file and is then moved to bak.
        /// Each file is handled inside its own try, so a failure is logged and the loop continues
        /// with the next file.
        /// </summary>
        public static void HandleKeepAliveCommands(int iLoopSpeed) {
            while (true)
            {
                // Taken once per pass, so all keep-alive answers written in the same pass share
                // one stamp.
                DateTime nowTS = DateTime.Now;

                string[] files = System.IO.Directory.GetFiles(PrintEngineRuntime.BaseDirectoryKeepAliveCommand);

                foreach (string item in files)
                {

                    string fileNameCommand = System.IO.Path.GetFileName(item);

                    string filePrefix = Tools.RandomString(3) + "_";

                    string fileNameCommandNew = filePrefix + fileNameCommand;

                    string currentCommandFileWork = PrintEngineRuntime.BaseDirectoryKeepAliveCommandWork;
                    string currentCommandFileBak = PrintEngineRuntime.BaseDirectoryKeepAliveCommandBak;
                    string currentCommandFileErr = PrintEngineRuntime.BaseDirectoryKeepAliveCommandErr;

                    string currentPath = System.IO.Path.Combine(PrintEngineRuntime.BaseDirectoryKeepAliveCommandWork, fileNameCommandNew);

                    string targetPath = "";

                    //Logging

                    try
                    {
                        LogEntry logEntry = new LogEntry(LogEntryTypeEnum.system,
                                                                "Verarbeite Datei: " + item);

                        PrintEngineRuntime.LogHandler.AddLogEntry(logEntry);

                        LogEntry logEntryWork = new LogEntry(LogEntryTypeEnum.system,
                                                            "Verschiebe Datei ins Arbeitsverzeichnis: " + currentCommandFileWork);
                        PrintEngineRuntime.LogHandler.AddLogEntry(logEntryWork);

                        // If the move fails, for example because the writer still holds the file,
                        // the catch logs it and the file stays in the inbox. It is picked up on
                        // the next poll with a new prefix.
                        File.Move(item, currentPath);

                        string json = System.IO.File.ReadAllText(currentPath);

                        PrintEngineCommand printEngineCommand = (PrintEngineCommand)JsonConvert.DeserializeObject(json, Type.GetType("PrintEngine.Model.PrintEngineCommand"));

                        if (string.IsNullOrEmpty(printEngineCommand.Reference))
                        {
                            LogEntry logEntrynNoReference = new LogEntry(LogEntryTypeEnum.system,
                                                                         "Fehler: Feld 'Reference' darf nicht leer sein");
                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntrynNoReference);
                            //Verschieben
                            try
                            {
                                targetPath = currentCommandFileErr + fileNameCommandNew;

                                File.Move(currentPath, targetPath);
                            }
                            catch (Exception)
                            {

                                LogEntry logEntryWM = new LogEntry(LogEntryTypeEnum.system,
                                                                       "Fehler: Datei " + currentPath + " konnte nicht verschoben werden(Ziel:" + targetPath);
                                PrintEngineRuntime.LogHandler.AddLogEntry(logEntryWM);
                            }
                        }
                        else
                        {
                            if (printEngineCommand.CommandTypeEnum == CommandTypeEnum.KeepAlive)
                            {


                                LogEntry logEntry3 = new LogEntry(LogEntryTypeEnum.print,
                                                                  "Referenz: " + printEngineCommand.Reference);

                                PrintEngineRuntime.LogHandler.AddLogEntry(logEntry3);

                                // While this flag is set, KeepAliveOutput, StartOutput and
                                // StartOutputError write nothing. It is cleared after the command
                                // has been handled.
                                PrintEngineRuntime.KeepAliveIsRunning = true;

                                // Unlike the startup keep-alive, this name includes the reference
                                // and an hour_minute_second stamp, for example
                                // 'KeepAlive_R7_<stamp>.json'.
                                string keepAliveFile = @"KeepAlive_" + FileNamePart(printEngineCommand.Reference) + "_" + nowTS.ToString("dd_MM_yyyy_HH_mm_ss") + ".json";
                                string fileTosave = System.IO.Path.Combine( PrintEngineRuntime.BaseDirectoryKeepAlive, keepAliveFile);

                                int currentProcessID = Process.GetCurrentProcess().Id;


                                BartenderEngine.Model.KeepAlive keepAliveObjekt = new BartenderEngine.Model.KeepAlive();

                                keepAliveObjekt.ProcessID = currentProcessID;
                                keepAliveObjekt.Status = PrintEngineRuntime.StatusLabel();
                                keepAliveObjekt.EngineIsReady2Work = PrintEngineRuntime.EngineIsReady2Work();
                                    
                                keepAliveObjekt.KeepAliveTS = DateTime.Now;
                                keepAliveObjekt.BasePath = PrintEngineRuntime.BaseDirectory;

                                IF_LabelPrintSoftware labelSoftware = new IF_LabelPrintSoftware();

                                switch (PrintEngineRuntime.SoftwareEnum)
                                {
                                    case SoftwareEnum.PrintTagDesign:
                                        break;
                                    case SoftwareEnum.Bartender:
                                        // Here the document count is taken without the IsAlive
                                        // test that KeepAliveOutput and StartOutput make.
                                        if (PrintEngineRuntime.CurrentBartenderEngine != null && PrintEngineRuntime.CurrentBartenderEngine.Documents != null)
                                        {
                                            labelSoftware.OpenDocuments = PrintEngineRuntime.CurrentBartenderEngine.Documents.Count;
                                            labelSoftware.Version = PrintEngineRuntime.CurrentBartenderEngine.FullVersion;
                                        }
                                        break;
                                    case SoftwareEnum.Nicelabel:

                                        break;
                                    case SoftwareEnum.unspecific:
                                        break;
                                }

                                

                                keepAliveObjekt.LabelPrintSoftware = labelSoftware;

                                string output = JsonConvert.SerializeObject(keepAliveObjekt);
                                System.IO.File.WriteAllText(fileTosave, output);

                                LogEntry logEntry4 = new LogEntry(LogEntryTypeEnum.system,
                                                          "KeepAlive Datei erfolgreich geschrieben: " + fileTosave);
                                PrintEngineRuntime.LogHandler.AddLogEntry(logEntry4);


                                // Verschieben an den richtigen Platz

                                targetPath = "";
                                targetPath = currentCommandFileBak + fileNameCommandNew;

                                LogEntry logEntryOld = new LogEntry(LogEntryTypeEnum.system,
                                                                                   "Verschiebe Datei: " + Environment.NewLine + "Von:" + currentPath + Environment.NewLine + "Nach:" + targetPath);

                                PrintEngineRuntime.LogHandler.AddLogEntry(logEntryOld);

                                // The command moves to bak only after the status file is written.
                                // If writing throws, the catch logs it and the command stays in
                                // work.
                                System.IO.File.Move(currentPath, targetPath);


                                LogEntry logEntry2 = new LogEntry(LogEntryTypeEnum.system,
                                                                                  "Datei " + currentPath + " wurde verschoben(Ziel:" + targetPath);
                                PrintEngineRuntime.LogHandler.AddLogEntry(logEntry2);

                            }
                            else
                            {
                                // A wrong CommandType is logged, and the file stays in the work
                                // folder.
                                LogEntry logEntryCommandType = new LogEntry(LogEntryTypeEnum.system,
                                                                 "Fehler! Command Parameter 'CommandType' fehlt oder ist falsch gesetzt.");
                                PrintEngineRuntime.LogHandler.AddLogEntry(logEntryCommandType);
                            }


                        }

                        PrintEngineRuntime.KeepAliveIsRunning = false;
                    }
                    catch (Exception ex)
                    {

                        LogEntry logEntry6 = new LogEntry(LogEntryTypeEnum.system,
                                                       "Fehler(KeepAlive): " + ex.Message);
                        PrintEngineRuntime.LogHandler.AddLogEntry(logEntry6);
                    }



                }



                System.Threading.Thread.Sleep(iLoopSpeed);
            }
        }

        /// <summary>
        /// Polls the Print folder and either prints directly or, with CreatePrintFile, prints
        /// through a file-port printer and collects the resulting file. Only moving and reading a
        /// command file are in a try; any later exception ends this loop for the rest of the process.
        /// </summary>
        public static void HandlePrintCommands(int iLoopSpeed)
        {

            while (true)
            {
                // One stamp per pass, shared by every command handled in that pass.
                DateTime nowTS = DateTime.Now;

                // Only top-level files of the Print inbox are read. The list is taken once per
                // pass, and each file is handled completely before the next.
                string[] files = System.IO.Directory.GetFiles(PrintEngineRuntime.BaseDirectoryPrintCommand);



                foreach (string item in files)
                {

                    string fileNameCommand = System.IO.Path.GetFileName(item);

                    string filePrefix = Tools.RandomString(3) + "_";

                    string fileNameCommandNew = filePrefix + fileNameCommand;

                    string currentCommandFileWork = PrintEngineRuntime.BaseDirectoryPrintCommandWork;
                    string currentCommandFileBak = PrintEngineRuntime.BaseDirectoryPrintCommandBak;
                    string currentCommandFileErr = PrintEngineRuntime.BaseDirectoryPrintCommandErr;

                    string currentPath = PrintEngineRuntime.BaseDirectoryPrintCommandWork + @"\" + fileNameCommandNew;

                    //Logging

                    LogEntry logEntry = new LogEntry(LogEntryTypeEnum.print,
                                                        "Verarbeite Datei: " + item);

                    PrintEngineRuntime.LogHandler.AddLogEntry(logEntry);

                    LogEntry logEntryWork = new LogEntry(LogEntryTypeEnum.print,
                                                        "Verschiebe Datei ins Arbeitsverzeichnis: " + currentCommandFileWork);

                    PrintEngineRuntime.LogHandler.AddLogEntry(logEntryWork);
                    //Verschieben

                    PrintEngineCommand printEngineCommand;
                    try
                    {
                        File.Move(item, currentPath);

                        string json = System.IO.File.ReadAllText(currentPath);

                        printEngineCommand = (PrintEngineCommand)JsonConvert.DeserializeObject(json, Type.GetType("PrintEngine.Model.PrintEngineCommand"));
                    }
                    catch (Exception ex)
                    {
                        // A file still held by its writer stays for the next poll; one that cannot
                        // be read stays in work.
                        LogEntry logEntryEx = new LogEntry(LogEntryTypeEnum.print, "Fehler!!! " + ex.Message);
                        PrintEngineRuntime.LogHandler.AddLogEntry(logEntryEx);
                        continue;
                    }

                    // The lock covers the whole command, including the wait for a print file and
                    // the one-second pause at the end. The other template-using loops wait until
                    // this print job is done.
                    lock (TemplateLock)
                    if (printEngineCommand.CommandTypeEnum == CommandTypeEnum.Print)
                    {


                        LogEntry logEntry2 = new LogEntry(LogEntryTypeEnum.print,
                                                          "Referenz: " + printEngineCommand.Reference);

                        PrintEngineRuntime.LogHandler.AddLogEntry(logEntry2);


                        // A Device is required. Without it the command is only logged and stays in
                        // work.
                        if (printEngineCommand.Device != null)
                        {

                            Device device = new Device(printEngineCommand.Device);

                            // This flag only adds a log line. The printer is chosen below from
                            // PrinterName or from the device.
                            if (printEngineCommand.UseWindowsPrinter)
                            {
                                LogEntry logEntry6 = new LogEntry(LogEntryTypeEnum.print,
                                                                      "Windowsdrucker wird benutzt: " + device.PrinterNameWindows);
                                PrintEngineRuntime.LogHandler.AddLogEntry(logEntry6);
                            }

                            string templateFile = System.IO.Path.GetFileName(printEngineCommand.TemplateFile);

                            // The template must exist at the given full path. Otherwise the
                            // command is logged and stays in work.
                            if (System.IO.File.Exists(printEngineCommand.TemplateFile))
                            {

                                Template currentTemplate = new Template(TemplateTypeEnum.Bartender);

                                currentTemplate.FileName = printEngineCommand.TemplateFile;

                                // The ?? keeps a local Template when the cache returns null. Its
                                // LabelFormat is then null and the field loop below lands in its
                                // catch for every field.
                                currentTemplate = PrintEngineRuntime.CheckTemplateAlreadyOpen(currentTemplate.FileName) ?? currentTemplate;

                                if (printEngineCommand.Label != null)
                                {

                                    Label label = new Label(printEngineCommand.Label);



                                    if (label.LabelfieldList.Count == 0)
                                    {

                                        LogEntry logEntry5 = new LogEntry(LogEntryTypeEnum.print,
                                                                          "Warnung: Es wurde keine Dynamischen Labelfelder mitgegeben!!");
                                        PrintEngineRuntime.LogHandler.AddLogEntry(logEntry5);
                                    }

                                    // Values are written into the cached, open document, which
                                    // later jobs reuse and which is closed without saving. A field
                                    // this command does not send therefore keeps the value an
                                    // earlier job gave it.
                                    foreach (Labelfield item2 in label.LabelfieldList)
                                    {
                                        try
                                        {
                                            // Unlike the preview paths, empty values are written
                                            // here too, so a field can be cleared. An unknown name
                                            // lands in the catch and only writes a log line.
                                            currentTemplate.LabelFormat.SubStrings[item2.FieldName].Value = item2.FieldValue;
                                            LogEntry logEntry3 = new LogEntry(LogEntryTypeEnum.print,
                                                                                 "Feld:" + item2.FieldName + " mit Wert:" + item2.FieldValue + " wurde gesetzt");
                                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntry3);
                                        }
                                        catch (Exception)
                                        {

                                            LogEntry logEntry4 = new LogEntry(LogEntryTypeEnum.print,
                                                                                 "Fehler! Feld:" + item2.FieldName + " nicht in Vorlage gefunden");
                                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntry4);
                                        }

                                    }

                                    // PrinterName is applied only when Tools.IsPrinterExist
                                    // confirms it; otherwise the document keeps its own printer.
                                    if (!string.IsNullOrEmpty(printEngineCommand.PrinterName))
                                    {
                                        if (Tools.IsPrinterExist(printEngineCommand.PrinterName))
                                        {

                                            currentTemplate.LabelFormat.PrintSetup.PrinterName = printEngineCommand.PrinterName;
                                            LogEntry logEntry3 = new LogEntry(LogEntryTypeEnum.print,
                                                                                 "Drucker mit Bezeichnung:" + printEngineCommand.PrinterName + " wurde gesetzt");
                                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntry3);
                                        }
                                        else
                                        {
                                            LogEntry logEntry4 = new LogEntry(LogEntryTypeEnum.print,
                                                                                 "Fehler! Drucker mit Bezeichnung:" + printEngineCommand.PrinterName + " existiert nicht");
                                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntry4);
                                        }
                                    }




                                    // The port is checked and set through Tools. The job then goes
                                    // to PrinterName4FileCreation, and the file expected at
                                    // PrinterPortName4FileCreation is moved into PrintFiles;
                                    // commands without CreatePrintFile use the direct print branch
                                    // below.
                                    if (printEngineCommand.CreatePrintFile)
                                    {
                                        if (Tools.CheckPrinterPort(printEngineCommand))
                                        {

                                            Tools.SetPrinterPort(printEngineCommand); //Druckerport setzen

                                            string printFile = printEngineCommand.PrinterPortName4FileCreation;
                                            string printerName = printEngineCommand.PrinterName4FileCreation;

                                            LogEntry logEntryCreate = new LogEntry(LogEntryTypeEnum.print,
                                                                             "Druckdatei wird erstellt und im Verzeichnis: " + printFile + " erwartet.");
                                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntryCreate);

                                            // Target name in PrintFiles, for example
                                            // 'Print_R7_<stamp>.prn'. An existing file with that
                                            // name is deleted first, and a failed delete is only
                                            // logged.
                                            string generatedPrintFile = "Print_" + FileNamePart(printEngineCommand.Reference) + "_" + nowTS.ToString("dd_MM_yyyy_HH_ss") + ".prn";

                                            if (File.Exists(PrintEngineRuntime.BaseDirectoryPrintFiles + @"\" + generatedPrintFile))
                                            {

                                                try
                                                {
                                                    File.Delete(PrintEngineRuntime.BaseDirectoryPrintFiles + @"\" + generatedPrintFile);
                                                }
                                                catch (Exception ex)
                                                {
                                                    LogEntry logEntry3 = new LogEntry(LogEntryTypeEnum.print,
                                                                                        "Fehler beim löschen der Datei: " + PrintEngineRuntime.BaseDirectoryPrintFiles + @"\" + generatedPrintFile + Environment.NewLine + ex.Message);
                                                    PrintEngineRuntime.LogHandler.AddLogEntry(logEntry3);
                                                }

                                            }


                                            bool printFileIsGenerated = false;



                                            // Printing uses the handler's shared document, which
                                            // CheckTemplateAlreadyOpen set for this template in
                                            // Bartender mode. Without it, the command is logged as
                                            // missing its template and stays in work.
                                            if (PrintEngineRuntime.CurrentBartenderHandler != null && PrintEngineRuntime.CurrentBartenderHandler.CurrentBartenderLabelFormat != null)
                                            {


                                                // This sets the printer on the shared document after
                                                // the PrinterName step, so the job goes to the
                                                // file-port printer.
                                                PrintEngineRuntime.CurrentBartenderHandler.CurrentBartenderLabelFormat.PrintSetup.PrinterName = printerName;


                                                Messages messages = new Messages();

                                                // The first argument is the print job name, here the
                                                // command file's work path; 5000 is the wait in
                                                // milliseconds for the job to complete. Only
                                                // messages are checked afterwards, not the returned
                                                // result.
                                                Seagull.BarTender.Print.Result queryResultFormatPrint = PrintEngineRuntime.CurrentBartenderHandler.CurrentBartenderLabelFormat.Print(currentPath, 5000, out messages);




                                                if (!messages.HasError)
                                                {

                                                    //Print generation finish

                                                    bool endLoop = false;
                                                    bool finishTimeout = false;

                                                    bool endLoopFound = false;

                                                    int loopCounter = 0;

                                                    // Polls for the port file every 100 ms. When the
                                                    // file appears, the code waits five seconds, moves
                                                    // it into PrintFiles, and moves the command file to
                                                    // bak. If the file never appears, the loop gives up
                                                    // after 31 passes, about three seconds plus logging
                                                    // time.
                                                    do
                                                    {

                                                        try
                                                        {

                                                            LogEntry logEntry3 = new LogEntry(LogEntryTypeEnum.print,
                                                                                                "Prüfe ob Druckdatei schon erstellt wurde(Druckertreiber): " + printFile);
                                                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntry3);

                                                            if (System.IO.File.Exists(printFile))
                                                            {


                                                                // The five-second pause comes before the move. A
                                                                // move that throws because the file is still in use
                                                                // reaches the catch and is tried again on the next
                                                                // pass.
                                                                System.Threading.Thread.Sleep(5000);



                                                                printFileIsGenerated = true;
                                                                string printPathTarget = PrintEngineRuntime.BaseDirectoryPrintFiles + @"\" + generatedPrintFile;

                                                                System.IO.File.Move(printFile, printPathTarget);
                                                                //Das Moven funktioniert, daher die Datei ist da vollständig 


                                                                LogEntry logEntry5 = new LogEntry(LogEntryTypeEnum.print,
                                                                                                  "Druckdatei " + generatedPrintFile + " wurde erstellt und abgelegt(" + printPathTarget + ")");
                                                                PrintEngineRuntime.LogHandler.AddLogEntry(logEntry5);

                                                                endLoop = true;
                                                                endLoopFound = true;

                                                                //Sicherungsverzeichnis

                                                                System.IO.File.Move(currentPath, currentCommandFileBak + fileNameCommandNew);


                                                            }




                                                        }
                                                        catch (Exception)
                                                        {

                                                            // Every exception in a pass, not only a missing
                                                            // file, is logged with this text, and the loop
                                                            // continues.
                                                            LogEntry logEntry3 = new LogEntry(LogEntryTypeEnum.print,
                                                                                                "Druckdatei noch nicht vorhanden(Drucksystem): " + printFile);
                                                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntry3);

                                                            bool eofDateWithError = true;

                                                        }


                                                        System.Threading.Thread.Sleep(100);

                                                        loopCounter = loopCounter + 1;



                                                        // loopCounter reaches 31 after the 31st pass, which
                                                        // ends the loop. A driver that takes five seconds to
                                                        // create the file is therefore not waited for.
                                                        if (loopCounter > 30)
                                                        {
                                                            //Time out, anhalten
                                                            finishTimeout = true;
                                                            endLoopFound = true;

                                                        }



                                                    } while (!endLoopFound);


                                                }
                                                else
                                                {


                                                    string errorString = "";


                                                    if (messages.Count > 0)
                                                    {
                                                        errorString = messages.First().Text;
                                                    }

                                                    LogEntry logEntryBartenderError = new LogEntry(LogEntryTypeEnum.print,
                                                                                    "Fehler(Bartender):" + errorString);
                                                    PrintEngineRuntime.LogHandler.AddLogEntry(logEntryBartenderError);

                                                }



                                                // When no file was collected, whether because of a
                                                // BarTender error or the timeout, the command goes
                                                // to err.
                                                if (!printFileIsGenerated)
                                                {
                                                    LogEntry logEntry5 = new LogEntry(LogEntryTypeEnum.print,
                                                                                "Fehler:Datei konnte nicht erstellet werden. Bitte Einstellungen überprüfen. Erwartet im Pfad:" + printFile);
                                                    PrintEngineRuntime.LogHandler.AddLogEntry(logEntry5);


                                                    System.IO.File.Move(currentPath, currentCommandFileErr + fileNameCommandNew);
                                                }



                                            }
                                            else
                                            {

                                                LogEntry logEntry5 = new LogEntry(LogEntryTypeEnum.print,
                                                                                        "Vorlage fehlt!!!");
                                                PrintEngineRuntime.LogHandler.AddLogEntry(logEntry5);
                                            }

                                        }
                                        else
                                        {
                                            LogEntry logEntry4 = new LogEntry(LogEntryTypeEnum.print,
                                                                                 "Schnittstelle fehlerhaft! Bitte aufruf überprüfen");
                                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntry4);

                                            // A failed move to err is ignored without logging, and
                                            // the file stays in work.
                                            try
                                            {
                                                System.IO.File.Move(currentPath, currentCommandFileErr + fileNameCommandNew);


                                                LogEntry logEntry5 = new LogEntry(LogEntryTypeEnum.print,
                                                                                         "Datei in Fehlerverzeichniss verschoben: " + currentCommandFileErr + fileNameCommandNew);
                                                PrintEngineRuntime.LogHandler.AddLogEntry(logEntry5);

                                            }
                                            catch (Exception)
                                            {


                                            }

                                        }

                                    }
                                    else
                                    {

                                        // Direct printing depends on the mode. PrintTagDesign has
                                        // no case here, so such a command is processed only up to
                                        // the field step and stays in work.
                                        switch (PrintEngineRuntime.SoftwareEnum)
                                        {
                                            case SoftwareEnum.Bartender:

                                                if (printEngineCommand.PrintParameter != null)
                                                {


                                                    //Setzen Drucker, dann printen

                                                    PrintParameter currentPrintParameter = new PrintParameter(printEngineCommand.PrintParameter);


                                                    // Set after the PrinterName step, so on the shared
                                                    // document the device's Windows printer name takes
                                                    // precedence when both are given.
                                                    if (!string.IsNullOrEmpty(device.PrinterNameWindows))
                                                    {
                                                        //auch wenn der Windows Printer im Vorlagenfile nicht stimmt
                                                        PrintEngineRuntime.CurrentBartenderHandler.CurrentBartenderLabelFormat.PrintSetup.PrinterName = device.PrinterNameWindows;
                                                    }


                                                    Seagull.BarTender.Print.Printers printers = new Seagull.BarTender.Print.Printers();

                                                    Seagull.BarTender.Print.Printer currentPrinter = null;

                                                    foreach (Seagull.BarTender.Print.Printer item2 in printers)
                                                    {
                                                        if (item2.PrinterName == device.PrinterNameWindows)
                                                        {
                                                            currentPrinter = item2;
                                                        }
                                                    }

                                                    // Print parameters are applied just before printing,
                                                    // after the printer has been chosen.
                                                    PrintEngineRuntime.CurrentBartenderHandler.SetPrintParameter(currentPrintParameter, device);

                                                    // DirectPrintWithBartender moves the command file to
                                                    // bak or err itself.
                                                    DirectPrintWithBartender(PrintEngineRuntime.CurrentBartenderHandler.CurrentBartenderLabelFormat, 
                                                            currentPath ,currentCommandFileBak, fileNameCommandNew, 
                                                            currentCommandFileErr,device.PrinterNameWindows);

                                                }
                                                else
                                                {
                                                    // Without print parameters nothing is printed, and
                                                    // the command stays in work.
                                                    LogEntry logEntry4 = new LogEntry(LogEntryTypeEnum.print,
                                                                                         "Fehler: Druckparamter sind Notwendig");
                                                    PrintEngineRuntime.LogHandler.AddLogEntry(logEntry4);
                                                }

                                                break;

                                            case SoftwareEnum.Nicelabel:

                                                DirectPrintWithNicelabel();

                                                break;

                                            case SoftwareEnum.unspecific:

                                                break;
                                        }


                                    }

                                }
                                else
                                {
                                    LogEntry logEntry3 = new LogEntry(LogEntryTypeEnum.print,
                                                                         "Fehler: Label in Schnittstelle fehlt!");
                                    PrintEngineRuntime.LogHandler.AddLogEntry(logEntry3);
                                }

                            }
                            else
                            {
                                LogEntry logEntry3 = new LogEntry(LogEntryTypeEnum.print,
                                                                     "Fehler! Vorlage: " + printEngineCommand.TemplateFile + " konnte nicht gefunden werden. Command Parameter überprüfen");
                                PrintEngineRuntime.LogHandler.AddLogEntry(logEntry3);
                            }

                            // A one-second pause follows every command that had a Device, still
                            // inside the lock.
                            System.Threading.Thread.Sleep(1000);
                        }
                        else
                        {
                            LogEntry logEntry3 = new LogEntry(LogEntryTypeEnum.print,
                                                                 "Fehler: Zugehöriges Device wird benötigt");
                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntry3);
                        }

                    }
                    else
                    {
                        // A wrong CommandType is logged, and the file stays in work.
                        LogEntry logEntry2 = new LogEntry(LogEntryTypeEnum.print,
                                                         "Fehler! Command Parameter 'CommandType' fehlt oder ist falsch gesetzt.");
                        PrintEngineRuntime.LogHandler.AddLogEntry(logEntry2);
                    }



                }

                System.Threading.Thread.Sleep(iLoopSpeed);
            }
        }

        /// <summary>
        /// Prints the given document and files the command by outcome. Success moves it to bak. Any
        /// other result sends it to err if any message has Error severity, and to bak otherwise. A
        /// null document only writes a log line and leaves the file in work.
        /// </summary>
        public static void DirectPrintWithBartender(Seagull.BarTender.Print.LabelFormatDocument iBartendLabel, string iCommandPath, string iBasePathCommandBak, string ifileNameCommand, string iBasePathCommandErr, string iWindowsPrinterName)
        {
            LogEntry logEntry2 = new LogEntry(LogEntryTypeEnum.print,
                                              "Direkter Druck(Bartender) über Windows Treiber... Spoolname: " + iWindowsPrinterName);
            PrintEngineRuntime.LogHandler.AddLogEntry(logEntry2);

            if (iBartendLabel != null)
            {
                Messages messages;

                // Same call pattern as the print-file branch: the job name is the command path,
                // and the wait is 5000 ms.
                Seagull.BarTender.Print.Result printResult = iBartendLabel.Print(iCommandPath, 5000, out messages);

                if (printResult == Seagull.BarTender.Print.Result.Success)
                {
                    LogEntry logEntrySuccess = new LogEntry(LogEntryTypeEnum.print,
                                                     "Direkter Druck über Bartender erfolgreich durchgeführt");
                    PrintEngineRuntime.LogHandler.AddLogEntry(logEntrySuccess);

                    System.IO.File.Move(iCommandPath, iBasePathCommandBak + ifileNameCommand);
                }
                else
                {

                    LogEntry logEntryCheckMessages = new LogEntry(LogEntryTypeEnum.print,
                                                    "Druck konnte eventuell nicht korrekt durchgeführt werden.. Meldungen werde ausgewertet... .");
                    PrintEngineRuntime.LogHandler.AddLogEntry(logEntryCheckMessages);

                    bool withErrors = false;

                    // All messages are logged, errors and others alike. A non-success result whose
                    // messages hold only warnings still ends in bak.
                    foreach (Message item in messages)
                    {
                        if (item.Severity == Seagull.BarTender.Print.MessageSeverity.Error)
                        {
                            LogEntry msgBartenderMessage = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                        "Bartendermeldung(" + item.Severity.ToString() + "): " + item.Text + "(" + item.ID.ToString() + ") - ");
                            PrintEngineRuntime.LogHandler.AddLogEntry(msgBartenderMessage);
                            // Only the first error moves the file; it is gone from the work path after that.
                            if (!withErrors) System.IO.File.Move(iCommandPath, iBasePathCommandErr + ifileNameCommand);
                            withErrors = true;

                        }
                        else
                        {
                            LogEntry msgBartenderMessage = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                      "Bartendermeldung(" + item.Severity.ToString() + "): " + item.Text + "(" + item.ID.ToString() + ") - ");
                            PrintEngineRuntime.LogHandler.AddLogEntry(msgBartenderMessage);
                        }


                    }

                    if (!withErrors)
                    {
                        LogEntry logEntryW = new LogEntry(LogEntryTypeEnum.print,
                                                   "Direkter Druck über Bartender mit Meldungen durchgeführt");
                        System.IO.File.Move(iCommandPath, iBasePathCommandBak + ifileNameCommand);

                    }

                }
            }
        }

        public static void DirectPrintWithNicelabel()
        {
        }


        /// <summary>
        /// Polls the Preview folder and passes CreatePreviewFile commands to the creator for the
        /// current engine. A file that cannot be moved yet is logged and taken up again by the next
        /// poll.
        /// </summary>
        public static void HandlePreviewCommands(int iLoopSpeed)
        {

            while (true)
            {

                // One stamp per pass. The files found in one pass are handled in list order, each
                // followed by a one-second pause.
                DateTime nowTS = DateTime.Now;

                string[] files = System.IO.Directory.GetFiles(PrintEngineRuntime.BaseDirectoryPreviewCommand);



                foreach (string item in files)
                {
                    //Es wird keine löschung mehr beauftragt

                    // Datei in Arbeitsverzeichnis hageln

                    string fileNameCommand = System.IO.Path.GetFileName(item);

                    string filePrefix = Tools.RandomString(3) + "_";

                    string fileNameCommandNew = filePrefix + fileNameCommand;

                    string currentCommandFileWork = PrintEngineRuntime.BaseDirectoryPreviewCommandWork;
                    string currentCommandFileBak = PrintEngineRuntime.BaseDirectoryPreviewCommandBak;
                    string currentCommandFileErr = PrintEngineRuntime.BaseDirectoryPreviewCommandError;

                    string currentPath = System.IO.Path.Combine(PrintEngineRuntime.BaseDirectoryPreviewCommandWork, fileNameCommandNew);

                    //Logging

                    LogEntry logEntry = new LogEntry(LogEntryTypeEnum.print,
                                                        "Vorschau: Verarbeite Datei: " + item);

                    PrintEngineRuntime.LogHandler.AddLogEntry(logEntry);

                    LogEntry logEntryWork = new LogEntry(LogEntryTypeEnum.print,
                                                        "Verschiebe Datei ins Arbeitsverzeichnis: " + currentCommandFileWork);
                    PrintEngineRuntime.LogHandler.AddLogEntry(logEntryWork);

                    // The lock covers only the try and its catch. The one-second pause after them
                    // runs outside the lock.
                    lock (TemplateLock)
                    try
                    {
                        //Verschieben
                        System.IO.File.Move(item, currentPath);

                        string json = System.IO.File.ReadAllText(currentPath);

                        PrintEngineCommand printEngineCommand = (PrintEngineCommand)JsonConvert.DeserializeObject(json, Type.GetType("PrintEngine.Model.PrintEngineCommand"));

                        // The creators rebuild the work path from this prefixed name and move the
                        // file to bak or err themselves, so it must be set before dispatch.
                        printEngineCommand.FileNameCommand = fileNameCommandNew;

                        IF_OUT_CreatePreview result = new IF_OUT_CreatePreview();

                        // Any other CommandType is logged, and the file stays in work.
                        if (printEngineCommand.CommandTypeEnum == CommandTypeEnum.CreatePreviewFile)
                        {


                            // Commands without a Device are logged and left in work.
                            if (printEngineCommand.Device != null)
                            {

                                Device device = new Device(printEngineCommand.Device);

                                LogEntry logEntry2 = new LogEntry(LogEntryTypeEnum.print,
                                                                  "Referenz: " + printEngineCommand.Reference);

                                PrintEngineRuntime.LogHandler.AddLogEntry(logEntry2);

                                // File.Exists alone already returns false for null or empty, so the
                                // first test adds nothing.
                                if (!string.IsNullOrEmpty(printEngineCommand.TemplateFile) && System.IO.File.Exists(printEngineCommand.TemplateFile))
                                {

                                    // Each creator both returns its result and writes it as JSON.
                                    // The value assigned here is not read again in this loop.
                                    switch (PrintEngineRuntime.SoftwareEnum)
                                    {

                                        case SoftwareEnum.PrintTagDesign:
                                             result = PrintEngineRuntime.CreatePreviewWithPrintTagEngine(printEngineCommand, device);

                                            break;

                                        case SoftwareEnum.Bartender:

                                            LogEntry msgBart = new Model.LogEntry(Model.LogEntryTypeEnum.print,
                                                                           "Vorschau mit Bartender wird erstellt...");
                                            LogHandler.AddLogEntry(msgBart);

                                            result = PrintEngineRuntime.CreatePreviewWithBartender(printEngineCommand, device);

                                            //Bei Bartender in die .bak, weil die Templatepreview die PRintPreview braucht

                                            break;

                                        case SoftwareEnum.Nicelabel:

                                             result = PrintEngineRuntime.CreatePreviewWithNicelabel(printEngineCommand, device);

                                            break;

                                        // In unspecific mode no preview is made, and the command
                                        // file stays in work.
                                        case SoftwareEnum.unspecific:

                                            break;
                                    }

                                }
                                else
                                {
                                    LogEntry logEntry4 = new LogEntry(LogEntryTypeEnum.print,
                                                                         "Fehler! Vorlage: " + printEngineCommand.TemplateFile + " konnte nicht gefunden werden. Command Parameter überprüfen");
                                    PrintEngineRuntime.LogHandler.AddLogEntry(logEntry4);

                                }

                            }
                            else
                            {

                                //Sollte nicht mehr möglich sein, Schnittstelle ist stirkter!!
                                LogEntry logEntry3 = new LogEntry(LogEntryTypeEnum.print,
                                                                  "Fehler: Device in Schnittstelle nicht angegeben!!");
                                PrintEngineRuntime.LogHandler.AddLogEntry(logEntry3);
                            }

                        }

                        else
                        {

                            LogEntry logEntry2 = new LogEntry(LogEntryTypeEnum.print,
                                                             "Fehler: Command entspricht nicht >CreatePreviewFile<");
                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntry2);


                        }

                    }

                    catch (Exception ex)
                    {
                        LogEntry logEntry2 = new LogEntry(LogEntryTypeEnum.print,
                                                                         "Fehler!!! " + PrintEngineRuntime.SoftwareEnum.ToString() + Environment.NewLine + ex.Message);
                        PrintEngineRuntime.LogHandler.AddLogEntry(logEntry2);

                    }

                    // The pause runs after every file, so for example ten queued preview commands
                    // take at least ten seconds to work through.
                    System.Threading.Thread.Sleep(1000); //bis die Datei von der Fremdsoftwaer weg ist!!!!


                }

                System.Threading.Thread.Sleep(iLoopSpeed);
            }
        }

        /// <summary>
        /// Handles template previews. In Bartender mode it renders the template as a JPEG at
        /// printer resolution and writes a JSON with the template path, paper and label sizes, file
        /// version, and every field with its current value. In Nicelabel mode it writes a PNG and a
        /// shorter JSON. PrintTagDesign commands are claimed and then left in work without any
        /// output.
        /// </summary>
        public static void HandleTemplatePreviewCommands(int iLoopSpeed)
        {

            while (true)
            {

                DateTime nowTS = DateTime.Now;

                string[] files = System.IO.Directory.GetFiles(PrintEngineRuntime.BaseDirectoryTemplatePreviewCommand);



                foreach (string item in files)
                {



                    string fileNameCommand = System.IO.Path.GetFileName(item);

                    string filePrefix = Tools.RandomString(3) + "_";

                    string fileNameCommandNew = filePrefix + fileNameCommand;

                    string currentCommandFileWork = PrintEngineRuntime.BaseDirectoryTemplatePreviewCommandWork;
                    string currentCommandFileBak = PrintEngineRuntime.BaseDirectoryTemplatePreviewCommandBak;
                    string currentCommandFileErr = PrintEngineRuntime.BaseDirectoryTemplatePreviewCommandError;

                    // Joined by plain concatenation, which works because
                    // BaseDirectoryTemplatePreviewCommandWork ends in a backslash.
                    string currentPath = currentCommandFileWork + fileNameCommandNew;

                    //Logging

                    LogEntry logEntry = new LogEntry(LogEntryTypeEnum.print,
                                                        "Verarbeite Datei: " + item);

                    PrintEngineRuntime.LogHandler.AddLogEntry(logEntry);

                    // As in the preview loop, the lock covers the try and catch but not the pause
                    // after them.
                    lock (TemplateLock)
                    try
                    {
                        LogEntry logEntryWork = new LogEntry(LogEntryTypeEnum.print,
                                                       "Verschiebe Datei ins Arbeitsverzeichnis: " + currentCommandFileWork);
                        PrintEngineRuntime.LogHandler.AddLogEntry(logEntryWork);

                        System.IO.File.Move(item, currentPath);





                        string json = System.IO.File.ReadAllText(currentPath);

                        PrintEngineCommand printEngineCommand = (PrintEngineCommand)JsonConvert.DeserializeObject(json, Type.GetType("PrintEngine.Model.PrintEngineCommand"));



                        // Commands of any other type are claimed and left in work without a log
                        // line.
                        if (printEngineCommand.CommandTypeEnum == CommandTypeEnum.CreateTemplatePreviewFile )
                        {
                            LogEntry logEntry2 = new LogEntry(LogEntryTypeEnum.print,
                                                  "Referenz: " + printEngineCommand.Reference);

                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntry2);

                            if (System.IO.File.Exists(printEngineCommand.TemplateFile))
                            {

                                //Pfad
                                string basePath = PrintEngineRuntime.BaseDirectoryTemplatePreviewFiles;
                                // Three names share one stem: the '.jpg' name given to the export,
                                // the '1.jpg' name recorded as PreviewFileCompletePath, and the
                                // '.json' name for the field data. For example, Reference 'R1'
                                // gives 'TemplatePreview_R1_<stamp>.jpg', '…1.jpg' and '….json'.
                                string completeFile = "TemplatePreview_" + FileNamePart(printEngineCommand.Reference) + "_" + nowTS.ToString("dd_MM_yyyy_HH_ss") + ".jpg";

                                string completeFileTemp = "TemplatePreview_" + FileNamePart(printEngineCommand.Reference) + "_" + nowTS.ToString("dd_MM_yyyy_HH_ss") + "1.jpg";
                                string completeFileJson = "TemplatePreview_" + FileNamePart(printEngineCommand.Reference) + "_" + nowTS.ToString("dd_MM_yyyy_HH_ss") + ".json";

                                // fileNamePath is the '.jpg' name. Only the NiceLabel branch uses
                                // it, as the destination of its PNG.
                                string fileNamePath = Path.Combine(basePath, completeFile);

                                Template currentTemplate;
                                switch (PrintEngineRuntime.SoftwareEnum)
                                {
                                    case SoftwareEnum.PrintTagDesign:
                                        break;
                                    case SoftwareEnum.Bartender:

                                        currentTemplate = new Template(TemplateTypeEnum.Bartender);
                                        currentTemplate.FileName = printEngineCommand.TemplateFile;
                                        // In Bartender mode this call also sets the shared current
                                        // document to this template.
                                        currentTemplate = PrintEngineRuntime.CheckTemplateAlreadyOpen(currentTemplate.FileName);


                                        // The printer is set on the document before the export,
                                        // which renders at printer resolution.
                                        if (!string.IsNullOrEmpty(printEngineCommand.PrinterName))
                                        {
                                            if (Tools.IsPrinterExist(printEngineCommand.PrinterName))
                                            {

                                                currentTemplate.LabelFormat.PrintSetup.PrinterName = printEngineCommand.PrinterName;
                                                LogEntry logEntry6 = new LogEntry(LogEntryTypeEnum.print,
                                                                                     "Drucker mit Bezeichnung:" + printEngineCommand.PrinterName + " wurde gesetzt");
                                                PrintEngineRuntime.LogHandler.AddLogEntry(logEntry6);
                                            }
                                            else
                                            {
                                                LogEntry logEntry7 = new LogEntry(LogEntryTypeEnum.print,
                                                                                     "Fehler! Drucker mit Bezeichnung:" + printEngineCommand.PrinterName + " exisitiert nicht");
                                                PrintEngineRuntime.LogHandler.AddLogEntry(logEntry7);
                                            }
                                        }




                                        // The sizes are read from the document's PageSetup and
                                        // converted to decimal for the JSON, in whatever unit
                                        // BarTender reports them.
                                        decimal labelWidth = (decimal)currentTemplate.LabelFormat.PageSetup.LabelWidth;
                                        decimal paperWidth = (decimal)currentTemplate.LabelFormat.PageSetup.PaperWidth;

                                        decimal labelHeight = (decimal)currentTemplate.LabelFormat.PageSetup.LabelHeight;
                                        decimal paperHeight = (decimal)currentTemplate.LabelFormat.PageSetup.PaperHeight;


                                        Messages messages = new Messages();
                                        // ImageResolution.Printer renders at the resolution of the
                                        // document's printer. Only messages are checked
                                        // afterwards, not the returned result.
                                        currentTemplate.LabelFormat.ExportPrintPreviewToFile(basePath, completeFile, Seagull.BarTender.Print.ImageType.JPEG, Seagull.BarTender.Print.ColorDepth.ColorDepth24bit, new Seagull.BarTender.Print.Resolution(ImageResolution.Printer), Color.White, OverwriteOptions.Overwrite, false, false, out messages);

                                        //Labeljson

                                        Label templateJsonFile = new Label();

                                        templateJsonFile.TemplateFile = Path.GetFileName(printEngineCommand.TemplateFile);
                                        templateJsonFile.TemplateFileCompletePath = printEngineCommand.TemplateFile;
                                        templateJsonFile.PreviewFileCompletePath = System.IO.Path.Combine(basePath, completeFileTemp);
                                        templateJsonFile.PaperWidth = paperWidth;
                                        templateJsonFile.LabelWidth = labelWidth;
                                        templateJsonFile.PaperHeight = paperHeight;
                                        templateJsonFile.LabelHeight = labelHeight;
                                        // The file version is read from the template file by
                                        // Tools.GetBartenderFileVersion, not from the open
                                        // document.
                                        templateJsonFile.Version = Tools.GetBartenderFileVersion(printEngineCommand.TemplateFile);




                                        // Each SubString becomes a Text field carrying its current
                                        // value. On a cached document those values can be left
                                        // over from earlier print or preview jobs.
                                        foreach (Seagull.BarTender.Print.SubString item2 in currentTemplate.LabelFormat.SubStrings)
                                        {
                                            Labelfield labeField1 = new Labelfield();
                                            labeField1.Type = LabelfieldTypeEnum.Text.ToString();
                                            labeField1.FieldName = item2.Name;
                                            labeField1.FieldValue = item2.Value;
                                            templateJsonFile.LabelfieldList.Add(labeField1);
                                        }


                                        string output = JsonConvert.SerializeObject(templateJsonFile);

                                        string destJsonFile = System.IO.Path.Combine(basePath, completeFileJson);

                                        // The JSON is written before messages are checked, so it
                                        // exists even when the export failed and the command goes
                                        // to err.
                                        System.IO.File.WriteAllText(destJsonFile, output);


                                        if (!messages.HasError)
                                        {


                                            LogEntry logEntry5 = new LogEntry(LogEntryTypeEnum.print,
                                                                             "Vorschaudatei wurde erstellt:" + basePath + @"\" + completeFile);
                                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntry5);


                                            // The command is moved to bak only here, after an
                                            // export without errors; the image file itself is not
                                            // checked for.
                                            System.IO.File.Move(currentPath, System.IO.Path.Combine(currentCommandFileBak, fileNameCommandNew));




                                        }
                                        else
                                        {

                                            if (messages.Count > 0)
                                            {
                                                LogEntry message = new LogEntry(LogEntryTypeEnum.print,
                                                                                     "Fehler: Vorschaudatei(" + basePath + @"\" + completeFile + ") konnte nicht erstellt werden:" + messages.First().Text);
                                                PrintEngineRuntime.LogHandler.AddLogEntry(message);

                                            }
                                            else
                                            {
                                                LogEntry message = new LogEntry(LogEntryTypeEnum.print,
                                                                                     "Fehler: Vorschaudatei(" + basePath + @"\" + completeFile + ") konnte nicht erstellt werden:");
                                                PrintEngineRuntime.LogHandler.AddLogEntry(message);
                                            }


                                            System.IO.File.Move(currentPath, System.IO.Path.Combine(currentCommandFileErr, fileNameCommandNew));

                                        }

                                        break;

                                    case SoftwareEnum.Nicelabel:
                                        currentTemplate = new Template(TemplateTypeEnum.Nicelabel);
                                        currentTemplate.FileName = printEngineCommand.TemplateFile;
                                        currentTemplate = PrintEngineRuntime.CheckTemplateAlreadyOpen(currentTemplate.FileName);

                                        // Same sizing rule as the NiceLabel preview: 600 for both
                                        // width and height unless Resolution is above zero.
                                        int Resolution = 600;

                                        if (printEngineCommand.Resolution > 0)
                                        {
                                            Resolution = printEngineCommand.Resolution;
                                        }
                                        Seagull.BarTender.Print.Resolution resolution = new Seagull.BarTender.Print.Resolution(200);

                                        
                                        ILabelPreviewSettings labelPreviewSettings = new LabelPreviewSettings();
                                        labelPreviewSettings.PreviewToFile = true;
                                        labelPreviewSettings.ImageFormat = "PNG";
                                        labelPreviewSettings.Width = Resolution;
                                        labelPreviewSettings.Height = Resolution;
                                        labelPreviewSettings.Destination = fileNamePath;
                                        labelPreviewSettings.FormatPreviewSide = FormatPreviewSide.fpsFront;

                                        object response = currentTemplate.NiceLabelTemplate.GetLabelPreview(labelPreviewSettings);

                                        // On success the JSON carries only paths and a fixed
                                        // version text; on failure only the log records it. This
                                        // branch does not move the command file in either case.
                                        if (response != null)
                                        {

                                            Label templateJsonFileL = new Label();

                                            templateJsonFileL.TemplateFile = Path.GetFileName(printEngineCommand.TemplateFile);
                                            templateJsonFileL.TemplateFileCompletePath = printEngineCommand.TemplateFile;
                                            templateJsonFileL.PreviewFileCompletePath = fileNamePath;
                                            templateJsonFileL.Version = "1.0";

                                            string outputL = JsonConvert.SerializeObject(templateJsonFileL);

                                            string destJsonFileN = System.IO.Path.Combine(basePath, completeFileJson);

                                            System.IO.File.WriteAllText(destJsonFileN, outputL);


                                            LogEntry logEntry5 = new LogEntry(LogEntryTypeEnum.print,
                                                                             "Vorschaudatei wurde erstellt:" + destJsonFileN);
                                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntry5);



                                            LogEntry logEntry51 = new LogEntry(LogEntryTypeEnum.print,
                                                                             "Vorschaudatei wurde erstellt:" + fileNamePath);
                                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntry51);

                                        }
                                        else
                                        {
                                            LogEntry message = new LogEntry(LogEntryTypeEnum.print,
                                                                                                                                 "Fehler: Vorschaudatei(" + fileNamePath + ") konnte nicht erstellt werden:");
                                            PrintEngineRuntime.LogHandler.AddLogEntry(message);
                                        }
                                        break;

                                    case SoftwareEnum.unspecific:
                                        break;

                                }

                            }
                            else
                            {

                                LogEntry logEntry5 = new LogEntry(LogEntryTypeEnum.print,
                                                                     "Fehler! Vorlage: " + printEngineCommand.TemplateFile + " konnte nicht gefunden werden. Command Parameter überprüfen");
                                PrintEngineRuntime.LogHandler.AddLogEntry(logEntry5);

                            }





                        }




                    }

                    catch (Exception ex)
                    {

                        LogEntry logEntryEx = new LogEntry(LogEntryTypeEnum.print,
                                                           "Fehler bei Vorlagenerstellung: " + ex.Message);
                        PrintEngineRuntime.LogHandler.AddLogEntry(logEntryEx);
                    }

                    // Same one-second pause per file as in the preview loop.
                    System.Threading.Thread.Sleep(1000); //bis die Datei von der Fremdsoftwaer weg ist!!!!


                }

                System.Threading.Thread.Sleep(iLoopSpeed);
            }
        }

        /// <summary>
        /// Answers field list requests: for a template that exists, it writes a FieldList_*.json
        /// with every field's name, type and current value. The command file is claimed into work
        /// and is not moved further by this loop.
        /// </summary>
        public static void HandleGetFieldListCommands(int iLoopSpeed)
        {

            while (true)
            {

                DateTime nowTS = DateTime.Now;

                string[] files = System.IO.Directory.GetFiles(PrintEngineRuntime.BaseDirectoryGetFieldListCommand);



                foreach (string item in files)
                {
                    //Es wird keine löschung mehr beauftragt

                    // Datei in Arbeitsverzeichnis hageln



                    string fileNameCommand = System.IO.Path.GetFileName(item);

                    string filePrefix = Tools.RandomString(3) + "_";

                    string fileNameCommandNew = filePrefix + fileNameCommand;

                    string currentCommandFileWork = PrintEngineRuntime.BaseDirectoryGetFieldListCommandWork;

                    string currentPath = System.IO.Path.Combine(currentCommandFileWork, fileNameCommandNew);

                    //Logging

                    LogEntry logEntry = new LogEntry(LogEntryTypeEnum.print,
                                                        "Verarbeite Datei: " + item);

                    PrintEngineRuntime.LogHandler.AddLogEntry(logEntry);

                    LogEntry logEntryWork = new LogEntry(LogEntryTypeEnum.print,
                                                   "Verschiebe Datei ins Arbeitsverzeichnis: " + currentCommandFileWork);
                    PrintEngineRuntime.LogHandler.AddLogEntry(logEntryWork);



                    lock (TemplateLock)
                    try
                    {
                        System.IO.File.Move(item, currentPath);





                        string json = System.IO.File.ReadAllText(currentPath);


                        PrintEngineCommand printEngineCommand = (PrintEngineCommand)JsonConvert.DeserializeObject(json, Type.GetType("PrintEngine.Model.PrintEngineCommand"));


                        // Other command types are left in work without a log line.
                        if (printEngineCommand.CommandTypeEnum == CommandTypeEnum.GetFieldList)
                        {
                            LogEntry logEntry2 = new LogEntry(LogEntryTypeEnum.print,
                                                  "Referenz: " + printEngineCommand.Reference);

                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntry2);

                            if (System.IO.File.Exists(printEngineCommand.TemplateFile))
                            {

                                string jsonBasePath = PrintEngineRuntime.BaseDirectoryFieldListFiles;
                                // The name gets a second string from Tools.RandomString and an
                                // hour_minute_second stamp, for example
                                // 'FieldList_abc_R1_<stamp>.json'.
                                string jsonFileName = jsonBasePath + "FieldList_" + Tools.RandomString(3) + "_" + FileNamePart(printEngineCommand.Reference) + "_" + nowTS.ToString("dd_MM_yyyy_HH_mm_ss") + ".json";



                                switch (PrintEngineRuntime.SoftwareEnum)
                                {

                                    case SoftwareEnum.PrintTagDesign:
                                        break;

                                    case SoftwareEnum.Bartender:

                                        string templateFileName = System.IO.Path.GetFileName(printEngineCommand.TemplateFile);

                                        Template currentTemplate = new Template(TemplateTypeEnum.Bartender);

                                        currentTemplate.FileName = printEngineCommand.TemplateFile;
                                        // The ?? keeps the local Template when the cache returns
                                        // null; its LabelFormat is then null.
                                        currentTemplate = PrintEngineRuntime.CheckTemplateAlreadyOpen(currentTemplate.FileName) ?? currentTemplate;




                                        Label responseLabel = new Label();
                                        responseLabel.TemplateFile = templateFileName;
                                        responseLabel.TemplateFileCompletePath = printEngineCommand.TemplateFile;

                                    

                                        // If LabelFormat is null, reading SubStrings throws, the
                                        // outer catch logs it, and no field list file is written.
                                        foreach (Seagull.BarTender.Print.SubString itemField in currentTemplate.LabelFormat.SubStrings)
                                        {
                                            // Each field is read in its own try, so one unreadable
                                            // field is logged and the rest are still listed.
                                            try
                                            {
                                                string fieldName = itemField.Name;
                                                string fieldValue = itemField.Value;
                                                string fieldType = itemField.Type.ToString();

                                                Labelfield labelfield = new Labelfield();
                                                labelfield.Type = fieldType;
                                                labelfield.FieldName = fieldName;
                                                labelfield.FieldValue = fieldValue;

                                                responseLabel.LabelfieldList.Add(labelfield);

                                                LogEntry logEntry3 = new LogEntry(LogEntryTypeEnum.print,
                                                                                     "Feld:" + fieldName + " mit Typ: " + fieldType + " und Wert: " + fieldValue + " wurde ermittelt");
                                                PrintEngineRuntime.LogHandler.AddLogEntry(logEntry3);
                                            }
                                            catch (Exception ex)
                                            {

                                                LogEntry logEntryFieldError = new LogEntry(LogEntryTypeEnum.print,
                                                                                     "Fehler: " + ex.Message);
                                                PrintEngineRuntime.LogHandler.AddLogEntry(logEntryFieldError);
                                            }

                                        }

                                    
                                        string jsonString =   JsonConvert.SerializeObject(responseLabel);

                                        System.IO.File.WriteAllText(jsonFileName, jsonString);


                                        LogEntry logEntry4 = new LogEntry(LogEntryTypeEnum.print,
                                                                                  "Datei mit Feldliste wurde erstellt:" + jsonFileName);
                                        PrintEngineRuntime.LogHandler.AddLogEntry(logEntry4);

                                    
                                        break;
                                    case SoftwareEnum.Nicelabel:

                                        string templateFileNameN = System.IO.Path.GetFileName(printEngineCommand.TemplateFile);

                                        Template  currentTemplateN = new Template(TemplateTypeEnum.Nicelabel);

                                        currentTemplateN.FileName = printEngineCommand.TemplateFile;
                                        currentTemplateN = PrintEngineRuntime.CheckTemplateAlreadyOpen(currentTemplateN.FileName);

                                        ILabel currentNicelabelFormat = currentTemplateN.NiceLabelTemplate;



                                        Label responseLabelN = new Label();
                                        responseLabelN.Version = "Nicelabel 10.0";


                                        // Sizes are filled only when the label uses inches,
                                        // through Tools.ConvertInt2Decimal. For millimeters,
                                        // automatic, or any other unit they stay unset in the
                                        // JSON.
                                        switch (currentNicelabelFormat.LabelSettings.DimensionUnit)
                                        {
                                            case (int)NiceLabel.SDK.DimensionUnits.duSelectAutomatically:


                                                break;
                                            case (int)NiceLabel.SDK.DimensionUnits.duMillimeters:

                                                break;
                                            case (int)NiceLabel.SDK.DimensionUnits.duInches:

                                                responseLabelN.PaperWidth = Tools.ConvertInt2Decimal(currentNicelabelFormat.LabelSettings.Width);
                                                responseLabelN.PaperHeight = Tools.ConvertInt2Decimal(currentNicelabelFormat.LabelSettings.Height);
                                                responseLabelN.LabelWidth = Tools.ConvertInt2Decimal(currentNicelabelFormat.LabelSettings.PageLayout.MediaWidth);
                                                responseLabelN.LabelHeight = Tools.ConvertInt2Decimal(currentNicelabelFormat.LabelSettings.PageLayout.MediaHeight);


                                                break;
                                            default:
                                                break;
                                        }





                                        responseLabelN.PrinterName = currentNicelabelFormat.PrintSettings.PrinterName;


                                        responseLabelN.TemplateFileCompletePath = printEngineCommand.TemplateFile;

                                    

                                        if (currentTemplateN != null && currentTemplateN.NiceLabelTemplate != null)
                                        {
                                            foreach (NiceLabel.SDK.IVariable itemField2 in currentNicelabelFormat.Variables)
                                            {
                                                string fieldName = itemField2.Name;
                                                string fieldValue = itemField2.CurrentValue;


                                                string defaultValue = itemField2.DefaultValue;
                                                LabelfieldTypeEnum fieldType = LabelfieldTypeEnum.unspecific;




                                                // Maps the SDK variable type onto
                                                // LabelfieldTypeEnum. Constants and any type not
                                                // listed stay unspecific.
                                                switch (itemField2.VariableType)
                                                {

                                                    case NiceLabel.SDK.VariableType.vtUnknown:
                                                        fieldType = LabelfieldTypeEnum.Unknown;
                                                        break;
                                                    case NiceLabel.SDK.VariableType.vtText:
                                                        fieldType = LabelfieldTypeEnum.Text;
                                                        break;
                                                    case NiceLabel.SDK.VariableType.vtDate:
                                                        fieldType = LabelfieldTypeEnum.Date;
                                                        break;
                                                    case NiceLabel.SDK.VariableType.vtTime:
                                                        fieldType = LabelfieldTypeEnum.Time;
                                                        break;
                                                    case NiceLabel.SDK.VariableType.vtReal:
                                                        fieldType = LabelfieldTypeEnum.FloatingPoint;
                                                        break;
                                                    case NiceLabel.SDK.VariableType.vtMoney:
                                                        fieldType = LabelfieldTypeEnum.Currency;
                                                        break;
                                                    case NiceLabel.SDK.VariableType.vtCounter:
                                                        fieldType = LabelfieldTypeEnum.Counter;
                                                        break;
                                                    case NiceLabel.SDK.VariableType.vtCurrentDate:
                                                        fieldType = LabelfieldTypeEnum.CurrentDate;
                                                        break;
                                                    case NiceLabel.SDK.VariableType.vtConstant:
                                                        break;
                                                    default:
                                                        break;
                                                }

                                                Labelfield labelfield = new Labelfield();
                                                labelfield.LabelfieldTypeEnum = fieldType;
                                                labelfield.FieldName = fieldName;
                                                labelfield.FieldValue = fieldValue;

                                                responseLabelN.LabelfieldList.Add(labelfield);
                                            }

                                            // This branch serializes the Label's interface
                                            // structure.
                                            string jsonStringN = JsonConvert.SerializeObject(responseLabelN.GetInterfaceStructure);

                                            System.IO.File.WriteAllText(jsonFileName, jsonStringN);


                                            LogEntry logEntry5 = new LogEntry(LogEntryTypeEnum.print,
                                                                                      "Datei mit Feldliste wurde erstellt:" + jsonFileName);
                                            PrintEngineRuntime.LogHandler.AddLogEntry(logEntry5);


                                        }




                                        break;

                                    case SoftwareEnum.unspecific:
                                        break;
                                }

                            }
                            else
                            {
                                LogEntry logEntry4 = new LogEntry(LogEntryTypeEnum.print,
                                                                     "Fehler! Vorlage: " + printEngineCommand.TemplateFile + " konnte nicht gefunden werden. Command Parameter überprüfen");
                                PrintEngineRuntime.LogHandler.AddLogEntry(logEntry4);

                            }





                        }

                    }

                    catch (Exception ex)
                    {
                        
                        LogEntry logEntryEx = new LogEntry(LogEntryTypeEnum.print,
                                                                     "Fehler!" + ex.Message);
                        PrintEngineRuntime.LogHandler.AddLogEntry(logEntryEx);
                    }

                    System.Threading.Thread.Sleep(1000); //bis die Datei von der Fremdsoftwaer weg ist!!!!


                }

                System.Threading.Thread.Sleep(iLoopSpeed);
            }
        }

        /// <summary>
        /// Applies print parameters for a template and echoes them back. For a Parameter command
        /// carrying PrintParameter, Device and an existing template, it opens or reuses the
        /// template, applies the parameters to the shared BarTender handler, and writes a
        /// PrintParamater_*.json. The command file stays in the work folder in every case.
        /// </summary>
        public static void HandleParameterCommands(int iLoopSpeed)
        {

            while (true)
            {

                DateTime nowTS = DateTime.Now;

                string[] files = System.IO.Directory.GetFiles(PrintEngineRuntime.BaseDirectoryParameterCommand);



                foreach (string item in files)
                {
                    //Es wird keine löschung mehr beauftragt

                    // Datei in Arbeitsverzeichnis hageln




                    string fileNameCommand = System.IO.Path.GetFileName(item);

                    string filePrefix = Tools.RandomString(3) + "_";

                    string fileNameCommandNew = filePrefix + fileNameCommand;

                    string currentPath = PrintEngineRuntime.BaseDirectoryParamaterCommandWork + @"\" + fileNameCommandNew;

                    //Logging

                    LogEntry logEntry = new LogEntry(LogEntryTypeEnum.print,
                                                        "Verarbeite Datei: " + item);

                    PrintEngineRuntime.LogHandler.AddLogEntry(logEntry);

                    LogEntry logEntryWork = new LogEntry(LogEntryTypeEnum.print,
                                                   "Verschiebe Datei ins Arbeitsverzeichnis: " + PrintEngineRuntime.BaseDirectoryParamaterCommandWork);
                    PrintEngineRuntime.LogHandler.AddLogEntry(logEntryWork);



                    lock (TemplateLock)
                    try
                    {
                        System.IO.File.Move(item, currentPath);





                        string json = System.IO.File.ReadAllText(currentPath);


                        PrintEngineCommand printEngineCommand = (PrintEngineCommand)JsonConvert.DeserializeObject(json, Type.GetType("PrintEngine.Model.PrintEngineCommand"));


                        //Devicenotwendig

                        if (printEngineCommand.CommandTypeEnum == CommandTypeEnum.Parameter )
                        {
                            // A command of another type, or one without PrintParameter, is claimed
                            // and left in work without a log line.
                            if (printEngineCommand.PrintParameter != null)
                            {
                                if (printEngineCommand.Device != null)
                                {

                                    Device device = new Device(printEngineCommand.Device);
                                    PrintParameter currentParameter =  new PrintParameter(  printEngineCommand.PrintParameter);


                                    LogEntry logEntry2 = new LogEntry(LogEntryTypeEnum.printParameter,
                                                          "Referenz: " + printEngineCommand.Reference);

                                    PrintEngineRuntime.LogHandler.AddLogEntry(logEntry2);


                                    // This local Template is not the cached one. It only carries
                                    // the file name and the parameter into the JSON answer.
                                    Template currentTemplate = new Template(TemplateTypeEnum.Bartender);
                                    currentTemplate.FileName = printEngineCommand.TemplateFile;


                                    if (System.IO.File.Exists(printEngineCommand.TemplateFile))
                                    {

                                        string templateFileName = System.IO.Path.GetFileName(printEngineCommand.TemplateFile);


                                        // This call fills the shared BarTender document that
                                        // SetPrintParameter uses.
                                        PrintEngineRuntime.CheckTemplateAlreadyOpen(printEngineCommand.TemplateFile);



                                        string parameterFileBasePath = PrintEngineRuntime.BaseDirectoryParameterFiles;
                                        // The name combines a string from Tools.RandomString, the
                                        // cleaned reference, and an hour_minute_second stamp, and
                                        // is placed in the Parameter folder.
                                        string parameterFileName = parameterFileBasePath + "PrintParamater_" + Tools.RandomString(3) + "_" + FileNamePart(printEngineCommand.Reference) + "_" + nowTS.ToString("dd_MM_yyyy_HH_mm_ss") + ".json";

                                        currentTemplate.PrintParameter = currentParameter;


                                        Seagull.BarTender.Print.Printers printers = new Seagull.BarTender.Print.Printers();

                                        Seagull.BarTender.Print.Printer currentPrinter = null;

                                        foreach (Seagull.BarTender.Print.Printer item2 in printers)
                                        {
                                            if (item2.PrinterName == device.PrinterNameWindows)
                                            {
                                                currentPrinter = item2;
                                            }
                                        }




                                        // Applies the parameter and device to the shared document
                                        // set by the CheckTemplateAlreadyOpen call above. In modes
                                        // other than Bartender, that call leaves the shared
                                        // document unchanged.
                                        PrintEngineRuntime.CurrentBartenderHandler.SetPrintParameter(currentParameter, device);


                                        //Rücklieferung vervollständigen


                                        IF_OUT_SetPrintParamater result = new IF_OUT_SetPrintParamater();

                                        // The answer echoes the parameter as received and the
                                        // local template, not values read back from the document.
                                        result.PrintParameter = currentTemplate.PrintParameter.GetInterfaceStructure;
                                        result.RelatedTemplate = currentTemplate.GetInterfaceStructure;

                                        string output = JsonConvert.SerializeObject(result);

                                        System.IO.File.WriteAllText(parameterFileName, output);




                                        LogEntry logEntry7 = new LogEntry(LogEntryTypeEnum.print,
                                                                             "Druckparamater wurden gesetzt. Ergbniss in folgende Datei geschrieben:" + parameterFileName);
                                        PrintEngineRuntime.LogHandler.AddLogEntry(logEntry7);

                                    }
                                    else
                                    {
                                     
                                        LogEntry logEntryX = new LogEntry(LogEntryTypeEnum.print,
                                                                           "Fehler! Vorlage: " + printEngineCommand.TemplateFile + " konnte nicht gefunden werden. Command Parameter überprüfen");
                                        PrintEngineRuntime.LogHandler.AddLogEntry(logEntryX);

                                    }

                                }
                                else
                                {
                                    LogEntry logEntry3 = new LogEntry(LogEntryTypeEnum.print,
                                                                         "Fehler: Zugehöriges Device wird benötigt");
                                    PrintEngineRuntime.LogHandler.AddLogEntry(logEntry3);
                                }
                            }
                        }

                    }

                    catch (Exception ex)
                    {

                        LogEntry logEntry3 = new LogEntry(LogEntryTypeEnum.print,
                                                                   "Fehler!" + ex.Message);
                        PrintEngineRuntime.LogHandler.AddLogEntry(logEntry3);
                    }

                    // Same one-second pause per file as in the other command loops.
                    System.Threading.Thread.Sleep(1000); //bis die Datei von der Fremdsoftwaer weg ist!!!!


                }

                System.Threading.Thread.Sleep(iLoopSpeed);
            }
        }
    }
}
