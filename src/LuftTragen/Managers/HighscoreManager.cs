/*
 * Keeps a table of high-score rows in an INI-style file of numbered [section] headers and
 * key=value lines, loads it into a dictionary of sections, inserts a new result and writes it
 * back. The constructor only seeds the file. Initialize must run before AddScore, Save or print,
 * because it loads highscoreList and creates the checklist and holder maps they use. AddScore
 * reads the public Name, score, scoreString, Accuracy, BearsKilled and SmartbombsLeftString
 * fields, so callers set those first and then call Save to persist the reordered table.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.IO;


namespace LuftTragen.Managers
{
    class HighscoreManager
    {
        /// <summary>
        /// Relative path, so the file is placed under the process's current working directory.
        /// </summary>
        private string path = "Bin\\highscore.ini";
        public string Name = "";
        
        /// <summary>
        /// Text written into the row's score field, while score below is the integer AddScore
        /// compares, so the two are expected to match.
        /// </summary>
        public string scoreString = "";
        private int check;
        public int score;
        public string Accuracy = "";
        public string BearsKilled = "";
        public string SmartbombsLeftString = "";


        private StringReader reader;
        /// <summary>
        /// Section key, which is the row number as text, mapped to that row's fields; Save writes
        /// this map and print draws it.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> highscoreList;
        /// <summary>
        /// Copy of highscoreList that AddScore takes before clearing the table and rebuilding it.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> checklist;
        /// <summary>
        /// Section key mapped to that row's stored score text, filled row by row as AddScore walks
        /// the copy.
        /// </summary>
        private Dictionary<string, string> holder;

        public HighscoreManager()
        {
            if (Directory.Exists("Bin") == false)
            {
                Directory.CreateDirectory("Bin");
            }
            // A new file is seeded with eleven rows, [0] to [10], each with score=0 so that
            // Convert.ToInt32 in AddScore can parse it. An existing file is left as it is.
            if (File.Exists(path) == false)
            {
                using (FileStream fs = File.Create(path))
                {
                    fs.Close();
                }
                TextWriter textWriter = new StreamWriter(path);
                {
                    for (int i = 0; i < 11; i++)
                    {
                        textWriter.WriteLine("[" + i + "]");
                        textWriter.WriteLine("name=");
                        textWriter.WriteLine("score=0");
                        textWriter.WriteLine("accuracy=");
                        textWriter.WriteLine("bearskilled=");
                        textWriter.WriteLine("smartbombsleft=");
                    }
                    textWriter.Close();
                }
            }
        }

        public void Initialize()
        {
            highscoreList = read(path);
            checklist = new Dictionary<string, Dictionary<string, string>>();
            holder = new Dictionary<string, string>();
        }

        /// <summary>
        /// reads a file of [section] and key=value lines
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> read(string file)
        {
            Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>();
            string section = null;
            foreach (string line in File.ReadAllLines(file))
            {
                // A header opens a new section, and a repeated header makes Add throw
                // ArgumentException.
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2);
                    sections.Add(section, new Dictionary<string, string>());
                }
                else if (line != "")
                {
                    // The split cuts only at the first '=', so any later '=' stays in the value.
                    // Blank lines never reach this point, and a line with no '=' has no
                    // keyvalue[1].
                    string[] keyvalue = line.Split(new char[] { '=' }, 2);
                    // A key line that comes before any header leaves section null, so this lookup
                    // throws.
                    sections[section].Add(keyvalue[0], keyvalue[1]);
                }
            }
            return sections;
        }

        /// <summary>
        /// writes the list to the file
        /// </summary>
        public void Save()
        {
            // Overwrites the whole file, writing the sections in highscoreList's enumeration
            // order, in the format read parses, with no blank lines.
            TextWriter textWriter = new StreamWriter(path);
            foreach (KeyValuePair<string, Dictionary<string, string>> entry in highscoreList)
            {
                textWriter.WriteLine("[" + entry.Key + "]");
                foreach (KeyValuePair<string, string> value in entry.Value)
                {
                    textWriter.WriteLine(value.Key + "=" + value.Value);
                }
            }
            textWriter.Close();
        }

        /// <summary>
        /// Assumes the stored rows are in descending score order. The new row takes the first slot
        /// whose stored score is less than or equal to score, and every later row moves down one
        /// slot. Example: stored scores 500, 400, 300, 0 with score 350 give 500, 400, the new row,
        /// 300, 0, and the old last row is pushed to section 11.
        /// </summary>
        public void AddScore()
        {
            // Section 11 is the overflow row left by an earlier insertion, so dropping it brings
            // the table back to sections 0 to 10.
            if (highscoreList.ContainsKey("11"))
            {
                highscoreList.Remove("11");
            }
            int finishCheck = 0;
            // Copies every section into checklist, because highscoreList is cleared below and
            // rebuilt from that copy.
            foreach (KeyValuePair<string, Dictionary<string, string>> currentDictionary in highscoreList)
            {
                Convert.ToInt32(currentDictionary.Key);
                checklist.Add(currentDictionary.Key, new Dictionary<string, string>());
                foreach (KeyValuePair<string, Dictionary<string, string>> innerDictionary in checklist)
                {
                    string tmp = innerDictionary.Key;
                    if (innerDictionary.Key == "score")
                        holder.Add(currentDictionary.Key, Convert.ToString(innerDictionary.Value));
                    // Only sections that are still empty get filled, so rows copied on earlier
                    // passes are not added twice.
                    if (checklist[tmp].Values.Count == 0)
                    {
                        string[] keys = new string[highscoreList[tmp].Values.Count];
                        string[] values = new string[highscoreList[tmp].Values.Count];
                        highscoreList[tmp].Keys.CopyTo(keys, 0);
                        highscoreList[tmp].Values.CopyTo(values, 0);

                        for (int i = 0; i < highscoreList[tmp].Values.Count; i++)
                        {
                            checklist[tmp].Add(keys[i], values[i]);
                        }
                    }
                }
            }

            if (highscoreList.Keys.Count != 0)
            {
                highscoreList.Clear();
            }
            // scoreKeyHolder names the output slot. It starts at the first key, moves on by one
            // per row, and moves one extra step once the new row goes in, which is what shifts the
            // later rows down. Keys must therefore be numeric text.
            string scoreKeyHolder = "";
            int check1 = 0;
            foreach (KeyValuePair<string, Dictionary<string, string>> checkerList in checklist)
            {
                if (check1 == 0)
                {
                    scoreKeyHolder = checkerList.Key;
                    check1++;
                }
                foreach (KeyValuePair<string, string> insideHolder in checkerList.Value)
                {
                    if (insideHolder.Key == "score")
                    {
                        // holder gains one score on each pass, so the loop below compares score
                        // against every stored score seen so far, not just the current row's.
                        holder.Add(checkerList.Key, insideHolder.Value);
                        break;
                    }
                }
                foreach (KeyValuePair<string, string> holderChecker in holder)
                {
                    if (highscoreList.ContainsKey(scoreKeyHolder) == false)
                    {
                        highscoreList.Add(scoreKeyHolder, new Dictionary<string, string>());
                    }
                    // An empty or non-numeric score field makes this call throw FormatException.
                    check = Convert.ToInt32(holderChecker.Value);
                
                    // The stored score is higher, so the current row goes into the current slot,
                    // and only if that slot is still empty.
                    if (check > score)
                    {
                        string[] keys = new string[checklist[checkerList.Key].Values.Count];
                        string[] values = new string[checklist[checkerList.Key].Values.Count];
                        checklist[checkerList.Key].Keys.CopyTo(keys, 0);
                        checklist[checkerList.Key].Values.CopyTo(values, 0);
                        if (highscoreList[scoreKeyHolder].Values.Count == 0)
                        {
                            for (int i = 0; i < checklist[checkerList.Key].Values.Count; i++)
                            {
                                highscoreList[scoreKeyHolder].Add(keys[i], values[i]);
                            }
                        }
                    }
                    else if (check < score)
                    {
                        if (finishCheck == 0)
                        {
                            // The slot may already hold the current row, copied by a higher score
                            // earlier in holder, so it is recreated with the new result. For
                            // example, with 500, 400, 300 and score 350, on row 2 the entries 500
                            // and 400 first copy the 300 row into slot 2, and then the entry 300
                            // replaces it.
                            highscoreList.Remove(checkerList.Key);
                            highscoreList.Add(checkerList.Key, new Dictionary<string, string>());
                            highscoreList[checkerList.Key].Add("name", Name);
                            highscoreList[checkerList.Key].Add("score", scoreString);
                            // A percent sign is appended here, so Accuracy is expected to hold the
                            // number alone.
                            highscoreList[checkerList.Key].Add("accuracy", Accuracy + "%");
                            highscoreList[checkerList.Key].Add("bearskilled", BearsKilled);
                            highscoreList[checkerList.Key].Add("smartbombsleft", SmartbombsLeftString);

                            finishCheck++;
                            // The displaced row goes to the next slot, and the increment at the
                            // end of the row then leaves the counter past it.
                            scoreKeyHolder = (Convert.ToInt32(scoreKeyHolder) + 1).ToString();
                            highscoreList.Add(scoreKeyHolder, new Dictionary<string, string>());
                            string[] keys = new string[checklist[checkerList.Key].Values.Count];
                            string[] values = new string[checklist[checkerList.Key].Values.Count];
                            checklist[checkerList.Key].Keys.CopyTo(keys, 0);
                            checklist[checkerList.Key].Values.CopyTo(values, 0);
                            for (int i = 0; i < checklist[checkerList.Key].Values.Count; i++)
                            {
                                highscoreList[scoreKeyHolder].Add(keys[i], values[i]);
                            }
                        }
                        else
                        {
                            string[] keys = new string[checklist[checkerList.Key].Values.Count];
                            string[] values = new string[checklist[checkerList.Key].Values.Count];
                            checklist[checkerList.Key].Keys.CopyTo(keys, 0);
                            checklist[checkerList.Key].Values.CopyTo(values, 0);
                            // Copies only into an empty slot, since several holder entries can
                            // reach this branch for the same row.
                            if (highscoreList[scoreKeyHolder].Values.Count == 0)
                            {
                                for (int i = 0; i < checklist[checkerList.Key].Values.Count; i++)
                                {
                                    highscoreList[scoreKeyHolder].Add(keys[i], values[i]);
                                }
                            }
                        }
                    }
                    else if (check == score)
                    {
                        // An equal score is handled like a lower one, so the new row goes above an
                        // existing row with the same score.
                        if (finishCheck == 0)
                        {
                            if (highscoreList.ContainsKey(scoreKeyHolder) == false)
                            {
                                highscoreList.Add(scoreKeyHolder, new Dictionary<string, string>());
                            }
                            highscoreList.Remove(checkerList.Key);
                            highscoreList.Add(checkerList.Key, new Dictionary<string, string>());
                            highscoreList[checkerList.Key].Add("name", Name);
                            highscoreList[checkerList.Key].Add("score", scoreString);
                            highscoreList[checkerList.Key].Add("accuracy", Accuracy + "%");
                            highscoreList[checkerList.Key].Add("bearskilled", BearsKilled);
                            highscoreList[checkerList.Key].Add("smartbombsleft", SmartbombsLeftString);
                            
                            finishCheck++;
                            scoreKeyHolder = (Convert.ToInt32(scoreKeyHolder) + 1).ToString();
                            highscoreList.Add(scoreKeyHolder, new Dictionary<string, string>());
                            string[] keys = new string[checklist[checkerList.Key].Values.Count];
                            string[] values = new string[checklist[checkerList.Key].Values.Count];
                            checklist[checkerList.Key].Keys.CopyTo(keys, 0);
                            checklist[checkerList.Key].Values.CopyTo(values, 0);
                            for (int i = 0; i < checklist[checkerList.Key].Values.Count; i++)
                            {
                                highscoreList[scoreKeyHolder].Add(keys[i], values[i]);
                            }
                        }
                        else
                        {
                            string[] keys = new string[checklist[checkerList.Key].Values.Count];
                            string[] values = new string[checklist[checkerList.Key].Values.Count];
                            checklist[checkerList.Key].Keys.CopyTo(keys, 0);
                            checklist[checkerList.Key].Values.CopyTo(values, 0);
                            if (highscoreList[scoreKeyHolder].Values.Count == 0)
                            {
                                for (int i = 0; i < checklist[checkerList.Key].Values.Count; i++)
                                {
                                    highscoreList[scoreKeyHolder].Add(keys[i], values[i]);
                                }
                            }
                        }
                    }
                }
                // Moves to the slot for the next row.
                scoreKeyHolder = (Convert.ToInt32(scoreKeyHolder) + 1).ToString();
            }
        }

        /// <summary>
        /// Draws the rows from highscoreList in memory. Rows start at y 130 and are 30 apart, with
        /// the key at x 120 and each field 130 further right, giving x positions 150, 280, 410, 540
        /// and 670.
        /// </summary>
        public void print(SpriteBatch spriteBatch, SpriteFont font)
        {
            string title = "Name        Score    Accuracy     Killed  Smartbombs Left";
            Vector2 pos = new Vector2(120.0f, 100.0f);
            spriteBatch.DrawString(font, title, new Vector2(150.0f, 80.0f), Color.White);
            reader = new StringReader(path);
            try
            {
                // If the file can't be opened, or anything else in this block throws, such as
                // highscoreList not being loaded yet, the catch draws "No score found" instead.
                using (StreamReader readFile = new StreamReader(path))
                {
                    Vector2 hold = pos;
                    pos.Y += 30;
                    foreach (KeyValuePair<string, Dictionary<string, string>> kvp in highscoreList)
                    {
                        spriteBatch.DrawString(font, kvp.Key, pos, Color.White);
                        foreach (KeyValuePair<string, string> inner in kvp.Value)
                        {
                            pos.X += 30;
                            spriteBatch.DrawString(font, inner.Value, pos, Color.White);
                            pos.X += 100;
                        }
                        pos.X = hold.X;
                        pos.Y += 30;
                    }
                    pos.Y = hold.Y;
                }
                reader.Close();
            }
            catch
            {
                spriteBatch.DrawString(font, "No score found", pos, Color.White);
            }
        }
    }
}
