/*
 * Registers verifications under a caller-chosen local ID and under each requirement type they
 * cover, then resolves them one at a time or in bulk. Prepare must run before any pass or fail
 * call, because each resolution hands the stored personal database and game to Verification, which
 * records one result per requirement type. Individual calls throw on an unknown key or on an entry
 * already resolved; bulk calls skip resolved entries.
 */
using System;
using System.Collections.Generic;
using Requirements.IntegrationTests;
using Requirements.IntegrationTests.GameData;

namespace SeltaVel.Core.IntegrationTests.Verifiables
{
    public class RequirementVerification
    {
        public readonly List<Verification> Verifications = new List<Verification>();

        //Key = localID
        public Dictionary<int, Verification> _localIdDictionary = new Dictionary<int, Verification>();
        //Key = Requirement Type
        public Dictionary<Type, Verification> _requirmentTypeDictionary = new Dictionary<Type, Verification>();

        private IPersonalTestResultDatabase _personalDatabase;
        private IGame _game;

        /// <summary>
        /// Stores the targets that every later Pass and Fail forwards; calling it again redirects
        /// only results recorded afterwards.
        /// </summary>
        public void Prepare(IPersonalTestResultDatabase personal, IGame game)
        {
            _personalDatabase = personal;
            _game = game;
        }

        public void Add(int localID, Guid verificationId, params System.Type[] requirementsVerified)
        {
            var verification = new Verification(verificationId, requirementsVerified);

            Verifications.Add(verification);
            if(_localIdDictionary.ContainsKey(localID))
                throw new Exception($"LocalID key {localID} already exists");
            _localIdDictionary.Add(localID, verification);

            foreach (var type in requirementsVerified)
            {
                // The first verification added for a type keeps the slot; later ones covering the
                // same type are reachable only by local ID or by the bulk calls.
                if (!_requirmentTypeDictionary.ContainsKey(type))
                {
                    _requirmentTypeDictionary[type] = verification;
                }
            }
        }

        /// <summary>
        /// Resolves, in registration order, each entry still unresolved, so entries already passed
        /// keep their result.
        /// </summary>
        public void FailAllUnchecked(string failText)
        {
            foreach (var verification in Verifications)
            {
                if (!verification.Resolved)
                {
                    verification.Fail(_personalDatabase, _game, failText);
                }
            }
        }

        public void PassAllUnchecked(string passText)
        {
            foreach (var verification in Verifications)
            {
                if (!verification.Resolved)
                {
                    verification.Pass(_personalDatabase, _game, passText);
                }
            }
        }

        public void PassThisOne(int localId, string passText)
        {
            if(!_localIdDictionary.ContainsKey(localId))
                throw new Exception($"Local ID {localId} does not exist.");
            if(_localIdDictionary[localId].Resolved)
                throw new Exception($"Requirement already resolved");

            _localIdDictionary[localId].Pass(_personalDatabase, _game, passText);
        }
        /// <summary>
        /// Resolves only the first verification registered for the type; if that one is resolved
        /// this throws, even when later ones of the same type are still open.
        /// </summary>
        public void PassThisType(Type requirementType, string passText)
        {
            if (!_requirmentTypeDictionary.ContainsKey(requirementType))
                throw new Exception($"Type {requirementType} does not exist.");
            if (_requirmentTypeDictionary[requirementType].Resolved)
                throw new Exception($"Requirement already resolved");

            _requirmentTypeDictionary[requirementType].Pass(_personalDatabase, _game, passText);
        }

        public void FailThisOne(int localId, string failText)
        {
            if (!_localIdDictionary.ContainsKey(localId))
                throw new Exception($"Local ID {localId} does not exist.");
            if (_localIdDictionary[localId].Resolved)
                throw new Exception($"Requirement already resolved");

            _localIdDictionary[localId].Fail(_personalDatabase, _game, failText);
        }

        /// <summary>
        /// Appends IDs in registration order to the caller's list without clearing it, whether
        /// resolved or not.
        /// </summary>
        public void AddVerificationIds(List<Guid> list)
        {
            foreach (var verification in Verifications) 
                list.Add(verification.VerificationId);
        }
    }
}
