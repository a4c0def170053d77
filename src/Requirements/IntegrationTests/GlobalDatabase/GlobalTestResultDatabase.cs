/*
 * Keeps a master record of integration test outcomes keyed by verification Guid, then game
 * version, then reporting author. The constructor picks the folder by DatabaseType and loads the
 * master file. AbsorbResults merges each *.results file in that folder into the record, and Save
 * writes it back. Queries either attach master results to a requirement's steps or reduce a whole
 * test to a colour.
 */
using static SeltaVel.Core.Constants.Get;
using SeltaVel.Core.Help;
using SeltaVel.Core.IntegrationTests.Verifiables;
using SeltaVel.Core.JsonPlus;
using Newtonsoft.Json;
using Requirements.IntegrationTests.Manager;
using System;
using System.IO;
using UnityEngine;

namespace Requirements.IntegrationTests.GlobalDatabase
{
    public class GlobalTestResultDatabase:IGlobalTestResultDatabase
    {
        private string FolderPath;
        private string MasterFilePath;
        /// <summary>
        /// Save checks this, so only the VisualStudio mode ever writes to disk.
        /// </summary>
        private DatabaseType DatabaseType;
        public IntegrationTestManager TestManager { get; } = new IntegrationTestManager();

        public GlobalTestResultDatabase(DatabaseType type)
        {
            DatabaseType = type;
            // A value outside these three cases leaves the paths and Data null.
            switch (type)
            {
                case DatabaseType.VisualStudio:
                    FolderPath = Path.Combine(SolutionPaths.StreamingFolder(StreamingFolderLocations.All), "IntegrationTests");
                    MasterFilePath = Path.Combine(FolderPath, "Master.masterresults");
                    Load();
                    break;
                case DatabaseType.InGame:
                    FolderPath = PermanentPaths.StreamingDir().Append("IntegrationTests/").ToString();
                    MasterFilePath = Path.Combine(FolderPath, "Master.masterresults");
                    Load();
                    break;
                // No MasterFilePath is set, so this mode starts empty and never reads or writes
                // the master file.
                case DatabaseType.TemporaryTest:
                    FolderPath = Path.Combine(SolutionPaths.StreamingFolder(StreamingFolderLocations.All), "IntegrationTests");
                    Data = new SavedData();
                    break;
            }

        }

        /// <summary>
        /// Field initialisers run before the constructor body, so this null never overwrites the
        /// value the constructor assigns.
        /// </summary>
        private SavedData Data = null;

        private void Load()
        {
            // A missing master file yields an empty record instead of an error.
            if (File.Exists(MasterFilePath))
            {
                Data = Helper.Convert<SavedData>(MasterFilePath, TypeNameHandling.Auto, PreserveReferencesHandling.None, null);
            }
            else
            {
                Data = new SavedData();
            }
        }

        public void Save()
        {
            if (DatabaseType==DatabaseType.VisualStudio)
            {
                Helper.Write(MasterFilePath, Data, TypeNameHandling.Auto, Formatting.Indented, PreserveReferencesHandling.None, DefaultValueHandling.Include);
            }
        }

        public void AbsorbResults()
        {
            var files = Directory.GetFiles(FolderPath, "*.results");
            foreach(var file in files)
            {
                AbsorbResult(file);
            }
        }
        public void AbsorbResult(string file)
        {
            var data= new PersonalTestResultDatabase(file);
            AbsorbResult(data);

        }

        /// <summary>
        /// Each entry creates any missing Guid, version and author level, then overwrites that
        /// author's pass, comment and date. For a repeated key, version and author, the last file
        /// absorbed wins.
        /// </summary>
        public void AbsorbResult(PersonalTestResultDatabase personal)
        {
            foreach (var result in personal.Data.Results)
            {
                var masterResult = GetOrCreateMasterResult(result.Key);
                var versionResult = masterResult.GetVersionResult(result.Value.GameVersion);
                var userResult = versionResult.GetUserResult(personal.Data.AuthorId);
                userResult.Pass = result.Value.Pass;
                userResult.Comment = result.Value.Comment;
                userResult.LatestDate = result.Value.Date;
            }
        }

        public MasterResult GetOrCreateMasterResult(Guid key)
        {
            MasterResult result;
            if(!Data.MasterResults.TryGetValue(key, out result))
            {
                result = new MasterResult();
                Data.MasterResults[key] = result;
            }
            return result;
        }
        /// <summary>
        /// Never adds an entry, unlike GetOrCreateMasterResult.
        /// </summary>
        public bool GetMasterResult(Guid key, out MasterResult masterResult)
        {
            return Data.MasterResults.TryGetValue(key, out masterResult);
        }

        /// <summary>
        /// Steps whose id has no master result keep MasterResults unset, so HasResults stays false
        /// for them.
        /// </summary>
        public bool GetResultsFor(Type requirementType, out ResultsForARequirement allResults)
        {
            if (TestManager.GetTestStepsFor(requirementType, out allResults))
            {
                foreach (var step in allResults.StepResults)
                {
                    MasterResult result;
                    if (GetMasterResult(step.StepId, out result))
                    {
                        step.MasterResults = result;
                    }
                }
                return true;
            }
            return false;
        }



        /// <summary>
        /// Returns at the first decisive verification. It gives white if a verification has no
        /// master result or its latest version is neither failed nor passed, and red if that
        /// version has a fail. It gives green only when all pass, including when there are none. A
        /// white verification met before a failed one therefore hides the red.
        /// </summary>
        public Color  HasTestPassed(IIntegrationTest test)
        {
            foreach(var step in test.Steps)
            {
                foreach(var verification in step.VerificationData.Verifications)
                {
                    MasterResult masterResult;
                    if (!GetMasterResult(verification.VerificationId,out masterResult))
                    {
                        return Color.white;
                    }
                    var latest = masterResult.GetLatestVersion();
                    if (latest.IsFailed())
                    {
                        return Color.red;
                    }
                    if (!latest.IsPassed())
                    {
                        return Color.white;
                    }
                }
            }
            return Color.green;
        }
    }
}
