using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Sage.Install.Sparrow.CoreObjects;

namespace Sage.Install.Sparrow.Libraries
{
    /// <summary>
    /// Keeps every entry of a run, shows message boxes as the dialog mode allows and writes the
    /// entries as an XML log.
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// One logged entry.
        /// </summary>
        private class LogEntry
        {
            public string Text;
            public ENTRY_TYPE Type;
            public DateTime Time;
            public string Caption;
        }

        private readonly List<LogEntry> entries = new List<LogEntry>();

        public DIALOG_MODE DialogMode { get; set; }

        public Logger()
        {
            DialogMode = DIALOG_MODE.show_all_dialogs;
        }

        /// <summary>
        /// Logs the entry without showing anything.
        /// </summary>
        public DialogResult AddLogEntry(string text, ENTRY_TYPE type)
        {
            Log(text, type, "");
            return DialogResult.None;
        }

        /// <summary>
        /// Logs the entry and shows it in a box with an OK button.
        /// </summary>
        public DialogResult AddLogEntry(string text, ENTRY_TYPE type, string caption)
        {
            return AddLogEntry(text, type, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        /// <summary>
        /// Logs the entry and shows it as the dialog mode allows. A box that is not shown answers OK.
        /// </summary>
        public DialogResult AddLogEntry(string text, ENTRY_TYPE type, string caption,
                                        MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Log(text, type, caption);

            if (type != ENTRY_TYPE.STANDARD_MESSAGE && icon == MessageBoxIcon.None)
            {
                icon = MessageBoxIcon.Error;
            }

            switch (DialogMode)
            {
                case DIALOG_MODE.suppress_all_dialogs:
                    return DialogResult.OK;
                case DIALOG_MODE.suppress_all_user_input_dialogs:
                    // Only plain notices are shown; questions are answered OK.
                    if (buttons != MessageBoxButtons.OK)
                    {
                        return DialogResult.OK;
                    }
                    break;
            }

            return MessageBox.Show(text, caption, buttons, icon);
        }

        /// <summary>
        /// Returns "&lt;patch name&gt; Log N.xml" in the folder for the first N that does not exist yet,
        /// creating the folder.
        /// </summary>
        public string GetNewXMLLogName(Patch patch, string folder)
        {
            string dir = NormalizePath(folder);
            Directory.CreateDirectory(dir);

            string name = patch.Name;
            int i = 1;
            string path = Path.Combine(dir, name + " Log " + i + ".xml");
            while (File.Exists(path))
            {
                i++;
                path = Path.Combine(dir, name + " Log " + i + ".xml");
            }

            return path;
        }

        /// <summary>
        /// Writes every entry to the file, with a link to PatchLog.xsl beside it.
        /// </summary>
        public void WriteXML(Patch patch, string path)
        {
            string file = NormalizePath(path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = new UTF8Encoding(false);

            using (XmlWriter writer = XmlWriter.Create(file, settings))
            {
                writer.WriteStartDocument();
                writer.WriteProcessingInstruction("xml-stylesheet", "type=\"text/xsl\" href=\"PatchLog.xsl\"");
                writer.WriteStartElement("PatchLog");
                writer.WriteAttributeString("Name", patch.Name);

                foreach (LogEntry entry in entries)
                {
                    writer.WriteStartElement("Entry");
                    writer.WriteAttributeString("Type", entry.Type.ToString());
                    writer.WriteAttributeString("Time", entry.Time.ToString("yyyy-MM-dd HH:mm:ss"));
                    writer.WriteAttributeString("Caption", entry.Caption);
                    writer.WriteString(entry.Text);
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }

        private void Log(string text, ENTRY_TYPE type, string caption)
        {
            LogEntry entry = new LogEntry();
            entry.Text = text;
            entry.Type = type;
            entry.Time = DateTime.Now;
            entry.Caption = caption;
            entries.Add(entry);
        }

        /// <summary>
        /// Callers build paths such as "folder\Backups\..\"; resolving them here lets them work even
        /// when Backups does not exist (a no-op on Windows).
        /// </summary>
        private static string NormalizePath(string path)
        {
            return Path.GetFullPath(path.Replace('\\', Path.DirectorySeparatorChar));
        }
    }
}
