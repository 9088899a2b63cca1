/*
 * Gives the app its working folders: the TEMP environment variable, and named subfolders of the
 * application base directory that are created on first request.
 */
using System;
using System.IO;

namespace DallaRixModel {
    class NrFilePathManager {
        /// <summary>
        /// Each folder method appends its name straight onto this, so it must end with a separator;
        /// otherwise "book" would name a sibling folder.
        /// </summary>
        static public string rootPath = AppDomain.CurrentDomain.BaseDirectory;

        static public String tempDirectory() {
            // Returns null when TEMP is unset, and no folder is created here.
            String environmentStr = Environment.GetEnvironmentVariable("TEMP");
            return environmentStr;
        }

        static public String bookDirectory() {
            String directory = rootPath+"book";
            // CreateDirectory succeeds if the folder already exists, so a race between this check
            // and the create does not fail.
            if (!Directory.Exists(directory)) {
                Directory.CreateDirectory(directory);
            }
            return directory;
        }

        static public String ocrDirectory() {
            String directory = rootPath + "ocr";
            if (!Directory.Exists(directory)) {
                Directory.CreateDirectory(directory);
            }
            return directory;
        }

        static public String imageDirectory() {
            String directory = rootPath + "image";
            if (!Directory.Exists(directory)) {
                Directory.CreateDirectory(directory);
            }
            return directory;
        }
        static public String voiceDirectory() {
            String directory = rootPath + "voice";
            if (!Directory.Exists(directory)) {
                Directory.CreateDirectory(directory);
            }
            return directory;
        }

        static public String libraryDirectory() {
            String directory = rootPath + "library";
            if (!Directory.Exists(directory)) {
                Directory.CreateDirectory(directory);
            }
            return directory;
        }
    }
}
