using System;
using System.Collections.Generic;
using System.IO;
using Sage.Install.Sparrow.Resources;

namespace Sage.Install.Sparrow.Libraries
{
    /// <summary>
    /// A screen file: plain text lines "Key=Value" (Country, RegistrationName, Activation; other
    /// lines are kept as they are).
    /// </summary>
    public class ScreenFile
    {
        private const string COUNTRY = "Country";
        private const string REGISTRATION_NAME = "RegistrationName";
        private const string ACTIVATION = "Activation";

        private readonly string path;
        private readonly List<string> lines;

        /// <summary>
        /// Reads the file at screenFilePath, or accountingFolder\Screen\screenName.scr when there is
        /// no file at that path.
        /// </summary>
        public ScreenFile(string screenFilePath, string accountingFolder, string screenName)
        {
            path = File.Exists(screenFilePath)
                ? screenFilePath
                : Path.Combine(Path.Combine(accountingFolder, "Screen"), screenName + ".scr");
            lines = ReadLines(path, Errors.FAILURE_SCREENFILE_READING);
        }

        public bool IsCountryCodeAustralia
        {
            get { return String.Equals(GetValue(lines, COUNTRY).Trim(), "en_aus", StringComparison.OrdinalIgnoreCase); }
        }

        public bool IsCountryCodeCanada
        {
            get { return String.Equals(GetValue(lines, COUNTRY).Trim(), "en_can", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// Copies RegistrationName and Activation from backupFolder\screenName.scr into this file
        /// (replacing or adding those lines) and saves it. Keys the backup lacks are left alone.
        /// </summary>
        public void TransferActivationInformation(string screenName, string backupFolder)
        {
            List<string> backup = ReadLines(Path.Combine(backupFolder, screenName + ".scr"),
                                            Errors.FAILURE_SCREENFILE_READINGACTIVATION);

            foreach (string key in new string[] { REGISTRATION_NAME, ACTIVATION })
            {
                if (FindLine(backup, key) != -1)
                {
                    SetValue(key, GetValue(backup, key));
                }
            }

            try
            {
                File.WriteAllLines(path, lines);
            }
            catch (Exception e)
            {
                throw new ApplicationException(Errors.FAILURE_SCREENFILE_TRANSFERING_ACTIVATION_2, e);
            }
        }

        private static List<string> ReadLines(string file, string failure)
        {
            try
            {
                return new List<string>(File.ReadAllLines(file));
            }
            catch (Exception e)
            {
                throw new ApplicationException(failure, e);
            }
        }

        /// <summary>
        /// Index of the first line whose key (trimmed, case-insensitive) is the given one, or -1.
        /// </summary>
        private static int FindLine(List<string> fileLines, string key)
        {
            for (int i = 0; i < fileLines.Count; i++)
            {
                int equals = fileLines[i].IndexOf('=');
                if (equals != -1 &&
                    String.Equals(fileLines[i].Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        private static string GetValue(List<string> fileLines, string key)
        {
            int i = FindLine(fileLines, key);
            return i == -1 ? "" : fileLines[i].Substring(fileLines[i].IndexOf('=') + 1);
        }

        private void SetValue(string key, string value)
        {
            int i = FindLine(lines, key);
            if (i == -1)
            {
                lines.Add(key + "=" + value);
            }
            else
            {
                lines[i] = key + "=" + value;
            }
        }
    }
}
