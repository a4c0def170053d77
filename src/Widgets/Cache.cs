/*
 * Holds values that are costly to work out and reuses them for a while. Cached<T> is filled by
 * hand: the caller polls NeedsCheck against unscaled real time and then calls Set.
 * CachedVariable<T> and CachedBoolWithExplanation refresh themselves inside Get once scaled game
 * time (Time.time) has passed their period. CachedBoolWithExplanation ANDs a list of
 * bool-with-reason clauses and gathers the reasons of those that fail.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Core.Widgets
{
    public class Cached<T>
    {
        private T                _thing;
        private float    _timeBetweenChecks;
        private float    _lastCheck;

        /// <summary>
        /// True once more than _timeBetweenChecks seconds of real time have passed since
        /// construction or the last Set; a period of 2 set at 10.0 gives false until just after
        /// 12.0.
        /// </summary>
        public bool NeedsCheck => Time.realtimeSinceStartup > _lastCheck + _timeBetweenChecks;

        public Cached(float time)
        {
            // Starting the clock here keeps NeedsCheck false for the first period, and Get returns
            // default(T) until Set is called.
            _lastCheck = Time.realtimeSinceStartup;

            _timeBetweenChecks = time;
        }

        public void Set(T thing)
        {
            _thing = thing;
            _lastCheck = Time.realtimeSinceStartup;
        }

        public T Get()
        {
            return _thing;
        }
    }

    public class CachedVariable<T>
    {
        private float                   _timeOfCache;
        private T                                 _cache;
        private Func<T>                     _getCache;
        public  float   CacheTime = 1f;
        
        private List<Func<T, T>> _extraClauses = new List<Func<T, T>>();

        public CachedVariable(Func<T> fnToGetCache)
        {
            _getCache = fnToGetCache;
        }

        /// <summary>
        /// Refreshes lazily: the source and clauses run only when Get is called after CacheTime
        /// seconds of game time; otherwise the stored value comes back.
        /// </summary>
        public T Get()
        {
            if (Time.time > _timeOfCache + CacheTime)
                Cache();

            return _cache;
        }

        /// <summary>
        /// Calls the source, then passes the value through each extra clause in the order added,
        /// each taking the previous output; a source giving 3 with clauses x+1 then x*2 yields 8.
        /// </summary>
        protected virtual void Cache()
        {
            _timeOfCache = Time.time;
            _cache = _getCache();

            for (var i = 0; i < _extraClauses.Count; i++)
            {
                _cache = _extraClauses[i](_cache);
            }
        }

        public virtual void AddAdditionalClause(Func<T, T> fnExtraClause)
        {
            _extraClauses.Add(fnExtraClause);
        }
    }

    public abstract class AbstractBoolWithReason : IBoolWithReason
    {
        public abstract bool Okay { get; }
        public abstract string Reason { get; }
    }

    /// <summary>
    /// Both lambdas are called again on every property read, so nothing is stored.
    /// </summary>
    public class LambdaBoolWithLambdaReason : AbstractBoolWithReason
    {
        private Func<bool>    _b;
        private Func<string>  _s;

        public LambdaBoolWithLambdaReason(Func<bool> b, Func<string> s)
        {
            _b = b;
            _s = s;
        }

        public override bool Okay => _b();
        public override string Reason => _s();
    }

    public class LambdaBoolWithReason : AbstractBoolWithReason
    {
        private Func<bool> _b;
        private string     _s;

        public LambdaBoolWithReason(Func<bool> b, string s)
        {
            _b = b;
            _s = s;
        }

        public override bool Okay => _b();
        public override string Reason => _s;
    }

    public class SubjectiveLambdaBoolWithSubjectiveReason<T> : AbstractBoolWithReason
    {
        private Func<T, bool>   _b;
        private Func<T, string> _s;

        private T _subject;

        public SubjectiveLambdaBoolWithSubjectiveReason(T subject, Func<T, bool> b, Func<T, string> s)
        {
            _subject = subject;
            _b = b;
            _s = s;
        }

        public override bool Okay => _b(_subject);
        public override string Reason => _s(_subject);
    }

    public class SubjectiveLambdaBoolWithReason<T> : AbstractBoolWithReason
    {
        private Func<T, bool> _b;
        private string        _s;

        private T _subject;

        public SubjectiveLambdaBoolWithReason(T subject, Func<T, bool> b, string s)
        {
            _subject = subject;
            _b = b;
            _s = s;
        }

        public override bool Okay => _b(_subject);
        public override string Reason => _s;
    }

    public class CachedBoolWithExplanation
    {
        private float   _timeOfCache;
        private bool              _cache;

        private List<IBoolWithReason> Bools = new List<IBoolWithReason>();

        private string _cachedString = "";

        public CachedBoolWithExplanation(IBoolWithReason fnToGetCache)
        {
            Bools.Add(fnToGetCache);
        }

        public void AddAdditionalClause(IBoolWithReason n)
        {
            Bools.Add(n);
        }

        public bool Get()
        {
            if (Time.time > _timeOfCache + 1)
                Cache();

            return _cache;
        }

        /// <summary>
        /// Reflects the last refresh done by Get, so it can lag the clauses by up to a second.
        /// </summary>
        public string GetExplanationForFailure()
        {
            return _cachedString;
        }

        /// <summary>
        /// Every clause is evaluated even after one fails, so the text lists the reason of every
        /// failing clause, each followed by "... ", skipping null or empty reasons; failing reasons
        /// "A" and "B" give "A... B... ".
        /// </summary>
        protected virtual void Cache()
        {
            _timeOfCache = Time.time;

            var resu = new System.Text.StringBuilder("");

            // Starting from true means an empty clause list passes with an empty explanation.
            _cache = true;

            for (var i = 0; i < Bools.Count; i++)
            {
                var t = Bools[i].Okay;

                _cache &= t;

                if(!t)
                {
                    var v = Bools[i].Reason;
                    if(!string.IsNullOrEmpty(v))
                        resu.Append(v).Append("... ");
                }
            }

            _cachedString = resu.ToString();
        }

        /// <summary>
        /// Also removes the constructor's clause; the cached result and text stay until the next
        /// refresh.
        /// </summary>
        public void ClearAll()
        {
            Bools.Clear();
        }
    }
}
