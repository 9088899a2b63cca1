/*
 * Stores a user list of word replacement rules, each mapping a source word to a replacement, and
 * applies them to sentences. PEManager, usually reached through SharedInstance, loads pelist.bin
 * in its constructor and rewrites the whole list with BinaryFormatter after each add, update or
 * delete. replacePEditorSentence finds every whole-word, case-insensitive occurrence of each
 * rule's source word and returns them sorted by position. replacePEditorWord then rebuilds the
 * sentence from those matches, skipping any match that overlaps one already replaced. isWord
 * decides what counts as a whole word by looking at the characters on either side of a match.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq;


namespace DallaRixModel
{
    /// <summary>
    /// Stored by field name in pelist.bin, so renaming these private fields stops existing files
    /// from loading.
    /// </summary>
    [Serializable]
    public class PEditor
    {
        private string replaceWord;

        public string ReplaceWord
        {
            get { return replaceWord; }
            set { replaceWord = value; }
        }

        private string sourceWord;

        public string SourceWord
        {
            get { return sourceWord; }
            set { sourceWord = value; }
        }
    }

    [Serializable]
    public class PEManager
    {
        private List<PEditor> peList;

        public List<PEditor> PeList
        {
            get
            {
                return peList;
            }
            set
            {
                peList = value;
            }

        }

        private string fileName;

        /// <summary>
        /// Opened in the constructor and kept open; load and save both rewind it to the start.
        /// </summary>
        private Stream fileStream;

        private BinaryFormatter binFormat;

        private static PEManager sharedInstance = null;

        /// <summary>
        /// Creates the manager on the first call and returns that same object afterwards.
        /// </summary>
        public static PEManager SharedInstance()
        {
            if (sharedInstance == null)
            {
                sharedInstance = new PEManager();

            }
            return sharedInstance;
        }

        /// <summary>
        /// Unlike OcrManager, this constructor reads the stored rules at once, so PeList is ready
        /// as soon as the object exists.
        /// </summary>
        public PEManager()
        {
            fileName = NrFilePathManager.libraryDirectory() + "\\" + "pelist.bin";
            if (File.Exists(fileName))
            {
                fileStream = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite);
            }
            else
            {
                fileStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
            }
            binFormat = new BinaryFormatter();
            peList = new List<PEditor>();
            load();
        }

        public void load()
        {
            peList.Clear();
            fileStream.Position = 0;
            // A new or empty file leaves an empty list instead of failing inside Deserialize.
            if (fileStream.Length == 0)
            {
                return;
            }
            peList = (List<PEditor>)binFormat.Deserialize(fileStream);
        }

        public void save()
        {
            fileStream.Position = 0;
            binFormat.Serialize(fileStream, peList);
        }

        public PEditor addPEditor(string sourceWord, string replaceWord)
        {
            // Source words are unique ignoring case: adding "Cat" when "cat" exists returns null
            // and saves nothing.
            foreach (PEditor currentPEditor in peList)
            {
                if (currentPEditor.SourceWord.ToLower() == sourceWord.ToLower())
                {
                    return null;
                }
            }
            PEditor newPEditor = new PEditor();
            newPEditor.SourceWord = sourceWord;
            newPEditor.ReplaceWord = replaceWord;
            peList.Add(newPEditor);
            save();
            return newPEditor;
        }

        /// <summary>
        /// Edits the given rule object in place, so it must be one of PeList's items for the change
        /// to reach the file.
        /// </summary>
        public void updtePEditor(string newsourceWord, string newReplaceWord, PEditor peditor)
        {

            peditor.SourceWord = newsourceWord;
            peditor.ReplaceWord = newReplaceWord;
            save();

        }

        public void deletePEditor(PEditor peditor)
        {
            peList.Remove(peditor);
            save();
        }

        public string replacePEditorWord(string sourceWord)
        {
            // replacedWord collects the output, and index is the first source character not yet
            // copied.
            string replacedWord = "";
            int index = 0;
            var replaceList = replacePEditorSentence(sourceWord);
            try
            {
                for (int i = 0; i < replaceList.Count();i++ )//分段替换句子中的单词
                {
                    // Matches arrive sorted by start. With rules "new york" and "york" on "new
                    // york.", the "york" match at 6 is skipped because index is already 8. For
                    // equal starts, the rule earlier in peList wins.
                    if (replaceList[i].sourcePos < index)//与已替换的词重叠则跳过
                        continue;
                    try
                    {
                        // Copies the untouched text between the previous match and this one, then
                        // the replacement; the matched text's own casing is dropped. For example,
                        // rule "cat" to "dog" on "a cat." copies "a " and "dog", index becomes 5,
                        // and the remaining "." is appended below, giving "a dog.".
                        replacedWord = replacedWord + sourceWord.Substring(index, replaceList[i].sourcePos - index) + replaceList[i].replaceWord;
                    }
                    catch
                    {
                    }
                    index = replaceList[i].sourcePos + replaceList[i].sourceWord.Length;
                }
                // Appends the text after the last match; with no matches this is the whole
                // sentence.
                replacedWord = replacedWord + sourceWord.Substring(index, sourceWord.Length - index);
                return replacedWord;
            }
            catch
            {
                // On any exception, the text built up to that point is returned.
                return replacedWord;
            }
        }

        public bool isWord(string sen, string wd, int position)//判断是否是整个单词class行 包含class单词则不行
        {
            // A match is a whole word when the character before it and the character after it are
            // each a space, !, ., ?, :, ;, a double quote, a carriage return or a comma. At
            // position 0 only the following character is tested, and at the end of the sentence
            // only the preceding one.
            try
            {
                if (position == 0)
                {
                    if (sen.Substring(wd.Length, 1) == " " || sen.Substring(wd.Length, 1) == "!" || sen.Substring(wd.Length, 1) == "." ||
                        sen.Substring(wd.Length, 1) == "?" || sen.Substring(wd.Length, 1) == ":" || sen.Substring(wd.Length, 1) == ";" || 
                        sen.Substring(wd.Length, 1) == "\"" || sen.Substring(wd.Length, 1) == "\r"|| sen.Substring(wd.Length, 1) == ",")
                    {
                        return true;
                    }
                    return false;
                }
                else if (position == sen.Length - wd.Length)
                {
                    if (sen.Substring(position - 1, 1) == " " || sen.Substring(position - 1, 1) == "!" || sen.Substring(position - 1, 1) == "." ||
                        sen.Substring(position - 1, 1) == "?" || sen.Substring(position - 1, 1) == ":" || sen.Substring(position - 1, 1) == ";" || 
                        sen.Substring(position - 1, 1) == "\"" || sen.Substring(position - 1, 1) == "\r" || sen.Substring(position - 1, 1) == ",")
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    if ((sen.Substring(position - 1, 1) == " " || sen.Substring(position - 1, 1) == "!" || sen.Substring(position - 1, 1) == "." || 
                        sen.Substring(position - 1, 1) == "?" || sen.Substring(position - 1, 1) == ":" || sen.Substring(position - 1, 1) == ";" || 
                        sen.Substring(position - 1, 1) == "\"" || sen.Substring(position - 1, 1) == "\r" || sen.Substring(position - 1, 1) == ",") && (sen.Substring(position + wd.Length, 1) ==
                        " " || sen.Substring(position + wd.Length, 1) == "!" || sen.Substring(position + wd.Length, 1) == "." || sen.Substring(position + wd.Length, 1) == "?" || 
                        sen.Substring(position + wd.Length, 1) == ":" || sen.Substring(position + wd.Length, 1) == ";" || sen.Substring(position + wd.Length, 1) == "\"" || sen.Substring(position + wd.Length, 1) == "\r" || sen.Substring(position + wd.Length, 1) == ","))
                    {
                        return true;
                    }
                    return false;
                }
            }
            catch
            {
                // Out-of-range reads land here and count as a whole word. For example, sen "cat"
                // with wd "cat" at position 0 cannot read character 3, so the method returns true.
                return true;
            }
        }


        /// <summary>
        /// sourcePos is where the match starts in the input. replacePos is where its replacement
        /// starts in the output, counting every listed match as applied.
        /// </summary>
        public struct ReplacePosition
        {
            public int sourcePos;
            public int replacePos;
            public string sourceWord;
            public string replaceWord;
        }

        public List<ReplacePosition> replacePEditorSentence(string sourceSentence)
        {
            List<ReplacePosition> sourcePositions = new List<ReplacePosition>();
            int index = 0;
            foreach(PEditor itemPEditor in peList)
            {
                index = 0;
                // The search is case-insensitive under the current culture, so "Cat" in the text
                // matches the rule "cat".
                var sourceIndex = sourceSentence.IndexOf(itemPEditor.SourceWord, index, StringComparison.CurrentCultureIgnoreCase);//在str中查找需要替换的word
                while (sourceIndex!= -1 && sourceIndex >= index)
                {
                    // sub is the text as it appears in the sentence, cut to the rule word's
                    // length.
                    string sub = sourceSentence.Substring(sourceIndex, itemPEditor.SourceWord.Length);
                    if (!isWord(sourceSentence, sub, sourceIndex))//先判定是否为整个单词
                    {
                        // A match inside a longer word, such as "cat" in "cats.", fails isWord;
                        // the search resumes just after it.
                        index = sourceIndex + itemPEditor.SourceWord.Length;
                        if (index >= sourceSentence.Length)
                        {
                            break;
                        }
                        sourceIndex = sourceSentence.IndexOf(itemPEditor.SourceWord, index, StringComparison.CurrentCultureIgnoreCase);
                        continue;
                    }
                    ReplacePosition replacePosition = new ReplacePosition();
                    replacePosition.sourcePos = sourceIndex;
                    replacePosition.sourceWord = itemPEditor.SourceWord;
                    replacePosition.replaceWord = itemPEditor.ReplaceWord;
                    index = sourceIndex + itemPEditor.SourceWord.Length;
                    sourcePositions.Add(replacePosition);
                    // Stops once the search position reaches the end of the sentence.
                    if (index >= sourceSentence.Length)
                    {
                        break;
                    }
                    else
                    {
                        sourceIndex = sourceSentence.IndexOf(itemPEditor.SourceWord, index, StringComparison.CurrentCultureIgnoreCase);
                    }
                }
            }
            // Positions from all rules are merged here. OrderBy is stable, so matches with equal
            // starts keep the order of the rules.
            IEnumerable<ReplacePosition> orderedList = sourcePositions.OrderBy(items => items.sourcePos);
            int offset = 0;
            List<ReplacePosition> result = new List<ReplacePosition>();
            foreach (ReplacePosition sourcePosition in orderedList)
            {
                ReplacePosition writeable = sourcePosition;
                // offset is the total length change of all earlier matches. For example, "cat" to
                // "kitten" at 2 and "dog" to "puppy" at 10 give replacePos 2 and 13, because the
                // first replacement adds 3 characters.
                writeable.replacePos = writeable.sourcePos + offset;
                result.Add(writeable);
                offset += writeable.replaceWord.Length - writeable.sourceWord.Length;
            }
            return result;
        }


    }
}
