/*
 * Keeps one computer's pass or fail result per step GUID and mirrors them to a JSON .results file
 * named after the author id. The first constructor either loads that file, starts blank and writes
 * it, or starts blank with no file at all. Save is the only write path and does nothing for
 * Temporary instances. RecordPass and RecordFail get or create the step's entry through GetPacket,
 * overwrite all of its fields, and then rewrite the whole file.
 */
using System;
using System.IO;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Logger;
using Newtonsoft.Json;

namespace Requirements.IntegrationTests
{
    /// <summary>
    /// Stores our successs/failures of each test.<br/>
    /// Each computer gets it's own .results file.
    /// </summary>
    public class PersonalTestResultDatabase : IPersonalTestResultDatabase
    {
        public SavedData Data;

        public string OurFilePath { get; }
        public int ResultCount { get => Data.Results.Count; }

        /// <summary>
        /// The lock is static, so construction is serialised across all instances. Only the
        /// constructors take it; Save and the Record methods do not.
        /// </summary>
        private static readonly object LOCK = new object();

        public enum Instruction
        {
            Load,       //Loads a file or makes a new one.
            Fresh,      //Overrides a file or makes a new one.
            Temporary   //Makes a running instance of the block not attatched to any file.
        }

        /// <summary>
        /// This is set once at construction. The file-path constructor never sets it, so those
        /// instances keep the default, Load, and still save.
        /// </summary>
        private Instruction _instruction { get; }

        public PersonalTestResultDatabase(string streamingFolderPath, Guid authorId, string authorReadableName, Instruction instruction = Instruction.Load)
        {
            _instruction = instruction;

            lock (LOCK)
            {
                //Core/
                //Core/IntegrationTests/
                //Core/IntegrationTests/2g4h2g5hg.results
                string folder = Path.Combine(streamingFolderPath, "IntegrationTests");

                //Create folders if they don't exist.
                Directory.CreateDirectory(folder);

                // There is one file per author id, so each computer keeps its own results. The
                // folder was created just above, so a later Save can write into it.
                OurFilePath = Path.Combine(folder, $"{authorId}.results");

                // Fresh skips loading even when the file exists, so the blank data saved in the
                // else branch overwrites the file. Temporary also starts blank, but its Save
                // writes nothing.
                if (instruction == Instruction.Load && File.Exists(OurFilePath))
                {
                    //Load and update the names in case we renamed the pc.
                    Data = Helper.Convert<SavedData>(OurFilePath, TypeNameHandling.Auto, PreserveReferencesHandling.None, null);
                    // The caller's name and id replace whatever the file held, but they reach disk
                    // only on the next Save.
                    Data.AuthorReadableName = authorReadableName;
                    Data.AuthorId = authorId;
                }
                else
                {
                    //Generate fresh and save.
                    Data = new SavedData(authorId, authorReadableName);
                    Save();
                }
            }
        }

        public PersonalTestResultDatabase(string entireFilePath)
        {
            lock (LOCK)
            {
                // The path is used exactly as given, and no folders are created for it.
                OurFilePath = entireFilePath;
                Data = Helper.Convert<SavedData>(OurFilePath, TypeNameHandling.Auto, PreserveReferencesHandling.None, null);
            }
        }

        public void Save()
        {
            if (_instruction == Instruction.Temporary)
            {
                return;
            }

            Helper.Write(OurFilePath, Data, TypeNameHandling.Auto, Formatting.Indented, PreserveReferencesHandling.None, DefaultValueHandling.Include);
        }

        public void Delete()
        {
            File.Delete(OurFilePath);
        }

        private TestResult GetPacket(Guid stepGuid)
        {
            // An unseen step GUID gets an empty entry stored at once, so the next Save includes
            // it.
            if (!Data.Results.TryGetValue(stepGuid, out TestResult packet))
            {
                packet = new TestResult();

                Data.Results[stepGuid] = packet;
            }

            return packet;
        }

        public void RecordFail(Guid stepGuid, IGame game, Type type, string failText)
        {
            TestResult packet = GetPacket(stepGuid);

            // Each recording overwrites the earlier result for this step, so only the latest run
            // is kept.
            packet.Pass = false;
            packet.Comment = failText;
            packet.Date = DateTime.Now;
            packet.GameVersion = game.Version;

            // Each recording rewrites the entire file.
            Save();
        }

        public void RecordPass(Guid stepGuid, IGame game, Type type, string passText)
        {
            TestResult packet = GetPacket(stepGuid);

            packet.Pass = true;
            packet.Comment = passText;
            packet.Date = DateTime.Now;
            packet.GameVersion = game.Version;

            Save();
        }
    }
}
