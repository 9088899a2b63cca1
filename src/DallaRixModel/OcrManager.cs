/*
 * Keeps a saved library of OCR jobs. Each Ocr is a folder under the OCR directory that holds
 * copies of its source images, and each copy is described by an OcrImage with a 1-based Index.
 * OcrManager, normally reached through SharedInstance, holds the list in memory and rewrites all
 * of ocrlist.bin with BinaryFormatter after every change, using one file stream it keeps open.
 * Callers must run load once before reading OcrList, because the constructor starts with an empty
 * list. Each changing method works on the files on disk first, then updates the objects, then
 * saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace DallaRixModel
{
    /// <summary>
    /// BinaryFormatter stores these objects inside ocrlist.bin by field name, so renaming or
    /// retyping private fields here or in Ocr stops existing files from loading.
    /// </summary>
    [Serializable]
    public class OcrImage
    {
        private string path;

        public string Path
        {
            get { return path; }
            set { path = value; }
        }
        private string pdfPath;

        public string PdfPath
        {
            get { return pdfPath; }
            set { pdfPath = value; }
        }
        private string txtPath;

        public string TxtPath
        {
            get { return txtPath; }
            set { txtPath = value; }
        }
        /// <summary>
        /// The 1-based position of the image within its Ocr. The manager methods keep it equal to
        /// the list position plus one.
        /// </summary>
        private int index;

        public int Index
        {
            get { return index; }
            set { index = value; }
        }
        private int currentSentenceIndex;

        public int CurrentSentenceIndex
        {
            get { return currentSentenceIndex; }
            set { currentSentenceIndex = value; }
        }
    
    }

    [Serializable]
    public class Ocr
    {
        /// <summary>
        /// Page numbering starts at 1, while the sentence position starts at 0.
        /// </summary>
        private int currentPage = 1;

        public int CurrentPage
        {
            get { return currentPage; }
            set { currentPage = value; }
        }
        private int currentSentence = 0;

        public int CurrentSentence
        {
            get { return currentSentence; }
            set { currentSentence = value; }
        }
    
        /// <summary>
        /// Starts with an empty image list so the manager can add to Images directly.
        /// </summary>
        public Ocr()
        {
            images = new List<OcrImage>();
        }


        private string folderPath;

        public string FolderPath
        {
            get { return folderPath; }
            set { folderPath = value; }
        }

        private DateTime updateTime;

        public DateTime UpdateTime
        {
            get { return updateTime; }
            set { updateTime = value; }
        }

        private DateTime createTime;

        public DateTime CreateTime
        {
            get { return createTime; }
            set { createTime = value; }
        }

        private List<OcrImage> images;

        public List<OcrImage> Images
        {
            get { return images; }
            set { images = value; }
        }
    }


    [Serializable]
    public class OcrManager
    {
        private List<Ocr> ocrList;

        public List<Ocr> OcrList
        {
            get
            {
                return ocrList;
            }
            set
            {
                ocrList = value;
            }

        }

        private string fileName;

        /// <summary>
        /// Opened once in the constructor and kept open while the manager lives. Both load and save
        /// rewind it to position 0.
        /// </summary>
        private Stream fileStream;

        private BinaryFormatter binFormat;

        private static OcrManager sharedInstance = null;

        /// <summary>
        /// Creates the manager on the first call and returns that same object on every later call.
        /// </summary>
        public static OcrManager SharedInstance()
        {
            if (sharedInstance == null)
            {
                sharedInstance = new OcrManager();
            }
            return sharedInstance;
        }


        /// <summary>
        /// Opens the existing ocrlist.bin, or creates an empty one, for reading and writing. Unlike
        /// PEManager, this constructor does not load the stored list.
        /// </summary>
        public OcrManager()
        {
            fileName = NrFilePathManager.libraryDirectory() + "\\" + "ocrlist.bin";
            if (File.Exists(fileName))
            {
                fileStream = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite);
            }
            else
            {
                fileStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
            }
            binFormat = new BinaryFormatter();
            ocrList = new List<Ocr>();
        }

        public void load()
        {
            // Clearing first means a list reference taken earlier from OcrList ends up empty, and
            // a new list object replaces it when the file has data.
            ocrList.Clear();
            fileStream.Position = 0;
            // An empty file, as on first run, gives an empty list instead of a failure inside
            // Deserialize.
            if (fileStream.Length == 0)
            {
                return;
            }
            ocrList = (List<Ocr>)binFormat.Deserialize(fileStream);
        }

        public void save()
        {
            // The whole list is written again from the start on every save; there is no partial
            // update.
            fileStream.Position = 0;
            binFormat.Serialize(fileStream, ocrList);
        }

        public Ocr createOcrWithImagePaths(string folderName, List<string> imageUrls)
        {
            Ocr newOcr = new Ocr();
            newOcr.CreateTime = DateTime.Now;
            newOcr.UpdateTime = DateTime.Now;
            // folderName becomes a subfolder of the OCR directory, and a folder that already
            // exists is reused.
            newOcr.FolderPath = NrFilePathManager.ocrDirectory() + "//" + folderName;
            if (!Directory.Exists(newOcr.FolderPath))
            {
                Directory.CreateDirectory(newOcr.FolderPath);
            }

            for (int i = 0; i < imageUrls.Count; i++)
            {
                string path = imageUrls[i];
                OcrImage ocrImage = new OcrImage();
                // Each image is copied into the job folder, overwriting any file with the same
                // name. PdfPath only names the expected PDF next to it, with the same base name
                // and a .pdf extension; no PDF is made here. For example, C:\in\p1.png gives
                // folder//p1.png and folder//p1.pdf.
                string filePath = newOcr.FolderPath + "//" + System.IO.Path.GetFileName(path);
                ocrImage.Path = filePath;
                ocrImage.PdfPath = newOcr.FolderPath + "//" + System.IO.Path.GetFileNameWithoutExtension(path) + ".pdf";
                System.IO.File.Copy(path, filePath, true);
                // Images are numbered 1..n in the order of imageUrls.
                ocrImage.Index = i + 1;
                newOcr.Images.Add(ocrImage);
            }
            ocrList.Add(newOcr);
            save();
            return newOcr;
        }

        public void removeOcr(Ocr ocr)
        {
            // Deletes the job folder recursively, including every copied image, before dropping
            // the entry and saving.
            DirectoryInfo dirInfo = new DirectoryInfo(ocr.FolderPath); 
            dirInfo.Delete(true);
            ocrList.Remove(ocr);
            save();
        }



        public void updateOcr(Ocr ocr)
        {
            // Only stamps the time and saves. Callers change the Ocr's other fields themselves
            // beforehand.
            ocr.UpdateTime = DateTime.Now;        
            save();
        }

        public OcrImage addImageToOcr(string path,Ocr ocr)
        {
            // An image already copied under the same file name is removed first, file included, so
            // the new copy replaces it at the end of the list. For example, with images 1, 2 and
            // 3, adding the file of image 2 again renumbers image 3 to 2 and gives the new copy
            // Index 3. The break is needed because deleteImage removes the item from the list
            // being enumerated.
            foreach(OcrImage image in ocr.Images)
            {
                if (image.Path == ocr.FolderPath + "//" + System.IO.Path.GetFileName(path))
                {
                    deleteImage(image,ocr);
                    break;
                }

            }

            ocr.UpdateTime = DateTime.Now;
            OcrImage newOcrImage = new OcrImage();
            newOcrImage.Index = ocr.Images.Count + 1;
            string filePath = ocr.FolderPath + "//" + System.IO.Path.GetFileName(path);
            newOcrImage.Path = filePath;
            newOcrImage.PdfPath = ocr.FolderPath + "//" + Path.GetFileNameWithoutExtension(path) + ".pdf";
            System.IO.File.Copy(path, filePath, true);
            ocr.Images.Add(newOcrImage);
            save();
            return newOcrImage;
        }

        public void deleteImage(OcrImage ocrImage,Ocr ocr)
        {
            // Closes the gap left by the removed image: every later image moves down by one. For
            // example, removing Index 2 from 1, 2, 3, 4 leaves 1, 2, 3.
            foreach (OcrImage image in ocr.Images)
            {
                if (image.Index > ocrImage.Index)
                {
                    image.Index--;
                }
            }

            System.IO.File.Delete(ocrImage.Path);           
            ocr.Images.Remove(ocrImage);
            save();
        }

        public void renameOcr(string newName,Ocr ocr)
        {
            // UpdateTime changes before the check, so a refused rename still alters it in memory,
            // though nothing is saved in that case.
            ocr.UpdateTime = DateTime.Now;        
           string newFullName = NrFilePathManager.ocrDirectory()+ "//" + newName;
           // If a folder with the new name already exists, the call does nothing further.
           if (Directory.Exists( newFullName))
           {
               return;
           }
           else
           {
               DirectoryInfo dirInfo = new DirectoryInfo(ocr.FolderPath);
               dirInfo.MoveTo(newFullName);
               ocr.FolderPath = newFullName;
               if (ocr.Images != null)
               {
                   foreach (OcrImage image in ocr.Images)
                   {
                       // Stored paths are rebuilt from their file names under the moved folder.
                       // PdfPath is derived from the Path just updated, which keeps the same file
                       // name.
                       image.Path = ocr.FolderPath + "//" + System.IO.Path.GetFileName(image.Path);
                       image.PdfPath = ocr.FolderPath + "//" + Path.GetFileNameWithoutExtension(image.Path) + ".pdf";
                   }
               }      
               save();               
           } 
        }


        public void switchTwoImages(OcrImage firstImage,OcrImage secondImage,Ocr ocr)
        {
            // Both images must be in ocr.Images. After the swap, each Index follows its new list
            // position: with firstImage at position 0 and secondImage at 2, firstImage gets Index
            // 3 and secondImage gets Index 1.
            int firstIndex = ocr.Images.IndexOf(firstImage);
            int secondIndex = ocr.Images.IndexOf(secondImage);
            firstImage.Index = secondIndex + 1;
            secondImage.Index = firstIndex + 1;
            OcrImage tempImage = firstImage;
            ocr.Images[firstIndex] = secondImage;
            ocr.Images[secondIndex] = tempImage;
            save();
        }
        
    }
}
