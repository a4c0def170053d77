using System;
using System.Collections.Generic;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.Widgets;
using UnityEngine;

namespace SeltaVel.Core.LearningFrameworks
{
    /// <summary>
    ///     A basic learning framework where the user is given some information, then asked to do something. Can jump ahead
    ///     both backwards and forwards
    /// </summary>
    public abstract class TutorialBasicFramework
    {
        /// <summary>
        ///     allows flag to minimize UI items
        /// </summary>
        public abstract void BanOperationsAndFlagCommensurateUis();

        /// <summary>
        ///     The initialiser. Should be the only entry point into the list of snippets.
        /// </summary>
        public abstract void InitialiseTutorial();

        /// <summary>
        ///     Gets an empty tutorial handler
        /// </summary>
        protected TutorialBasicFramework()
        {
            // Starts empty. InitialiseTutorial fills it through the Add methods.
            Snippets = new List<ITutorialSnippet>();
        }

        /// <summary>
        ///     A collection of snippets of information and tasks that the user should complete in order. Call after
        ///     InitialiseTutorial
        /// </summary>
        public List<ITutorialSnippet> Snippets { get; private set; }

        /// <summary>
        ///     True if the key went down, is held or went up this frame.
        /// </summary>
        /// <returns> </returns>
        protected bool KeypressCheck(KeyCode key)
        {
            // True on every frame from the press through the release, inclusive.
            return Input.GetKeyDown(key) || Input.GetKey(key) || Input.GetKeyUp(key);
        }

        /// <summary>
        ///     Adds a snippet of information to the list (which the user can click through)
        /// </summary>
        /// <param name="infoText"> The information to display </param>
        /// <returns> The snippet itself </returns>
        protected TutorialSnippet AddInfo(string infoText)
        {
            // Has no completion function, so this is an info snippet that completes by reading
            // time or Enter.
            var info = new TutorialSnippet
            {
                Text = infoText
            };

            Snippets.Add(info);

            return info;
        }

        /// <summary>
        ///     Adds a snippet of information to the list (which the user can click through) with a voice over.
        /// </summary>
        /// <param name="infoText"> The information to display </param>
        /// <param name="over"> Links with a voice over </param>
        /// <returns> The snippet itself </returns>
        protected TutorialSnippet AddInfo(string infoText, VoiceOver over)
        {
            var info = new TutorialSnippet
            {
                Text = infoText,
                VoiceOver = over
            };

            Snippets.Add(info);

            return info;
        }

        /// <summary>
        ///     Adds a step to be completed. The user will be able to cannot skip to the next snippet until
        ///     the given function fnCompleted returns true. We don't pause the game, we give the user a certain amount of time to
        ///     digest the basic text in view before fnCompleted is called.
        /// </summary>
        /// <param name="text"> Information on how to complete this step </param>
        /// <param name="completedText"> Information we tell the user when they've completed it </param>
        /// <param name="fnCompleted"> We assesscompletion when this returns true </param>
        /// <returns> The snippet itself </returns>
        protected TutorialSnippet AddStep(string text, string completedText, Func<bool> fnCompleted)
        {
            // Setting FnTrueWhenCompleted makes this a task step, so IsJustInfo is false.
            var info = new TutorialSnippet
            {
                Text = text,
                CompletedText = completedText,
                FnTrueWhenCompleted = fnCompleted
            };

            Snippets.Add(info);

            return info;
        }

        /// <summary>
        ///     Adds a step to be completed. The user will be able to cannot skip to the next snippet until
        ///     the given function fnCompleted returns true. We don't pause the game, we give the user a certain amount of time to
        ///     digest the basic text in view before fnCompleted is called.
        /// </summary>
        /// <param name="text"> Information on how to complete this step </param>
        /// <param name="completedText"> Information we tell the user when they've completed it </param>
        /// <param name="fnCompleted"> We assesscompletion when this returns true </param>
        /// <param name="doItForMe">
        ///     A function to do the step for them if they ask nicely (presumes the step can be done in a
        ///     single function call).
        /// </param>
        /// <returns> The snippet itself </returns>
        protected TutorialSnippet AddStep(string text, string completedText, Func<bool> fnCompleted, Action doItForMe)
        {
            // With FnDoItForMe set, Text has the "press ENTER" hint appended.
            var info = new TutorialSnippet
            {
                Text = text,
                CompletedText = completedText,
                FnTrueWhenCompleted = fnCompleted,
                FnDoItForMe = doItForMe
            };

            Snippets.Add(info);

            return info;
        }

        /// <summary>
        ///     Adds a step to be completed. The user will be able to cannot skip to the next snippet until
        ///     the given function fnCompleted returns true. We don't pause the game, we give the user a certain amount of time to
        ///     digest the basic text in view before fnCompleted is called.
        ///     Allows you to precontruct a snippet (which is useful when you want to add a voiceover in the constructor)
        ///     Also allows you to turn a text-snippet into an action one.
        /// </summary>
        /// <param name="newSnippet"> A fully built tutorial snippet, text and all </param>
        /// <returns> The snippet itself </returns>
        protected TutorialSnippet AddStep(TutorialSnippet newSnippet)
        {
            // Added as given. The snippet's own FnTrueWhenCompleted decides whether it is an info
            // snippet or a task step.
            Snippets.Add(newSnippet);

            return newSnippet;
        }
    }

    public class TutorialSnippet : ITutorialSnippet
    {
        /// <summary>
        ///     The text shown once the step is completed
        /// </summary>
        private string _completedText;

        /// <summary>
        ///     The text shown for this step, with << and >> replaced by highlighting
        /// </summary>
        private string _text;

        /// <summary>
        ///     Gets a component of a tutorial. Probably don't want to use this, use the various AddStep within
        ///     TutorialBasicFramework
        /// </summary>
        public TutorialSnippet()
        {
            // Empty strings rather than null, because the setters call Replace and
            // AssessCompletion reads Text.Length.
            Text = "";
            CompletedText = "";
        }

        /// <summary>
        ///     When the tutorial changes to this page, fires once (asynbchromonously to the update() statement)
        ///     So that you can set up the snippet.
        /// </summary>
        public Action OnStart;

        /// <summary>
        ///     When the tutorial changes away from this page, fires once (asynbchromonously to the update() statement)
        /// </summary>
        public Action OnFinish;

        /// <summary>
        ///     Called every update. Returns true the first time the user has completed the step.
        /// </summary>
        /// <returns> True if the user has just completed the step </returns>
        public bool AssessCompletion()
        {
            // Returns true on only one call. Once IsCompleted is set, later calls skip everything
            // and return false.
            bool completed = false;

            if (!IsCompleted)
            {
                if (IsJustInfo)
                {
                    // For info snippets, OnStart fires once, on the first assessment, and the
                    // reading clock starts there.
                    if (_firstAssessed.NeverSet())
                    {
                        OnStart?.Invoke();
                        _firstAssessed.Now();
                    }

                    // The (very approximate) number of seconds it will take the user to fully read the text
                    if (_firstAssessed.Since > 0.03f * Text.Length)
                    {
                        // Text.Length includes the rich text tags, e.g. 100 characters wait over 3
                        // seconds of real time. Any voice over must also have finished.
                        if (VoiceOver == null || VoiceOver.HasFinishedPlaying())
                        {
                            OnFinish?.Invoke();
                            IsCompleted = true;
                            GUISoundManager.GetSingleton().PlayBuildSound();
                            completed = true;
                        }
                    }

                    // Enter completes the snippet at once, without waiting for the reading time or
                    // the voice over.
                    if (Input.GetKeyDown(KeyCode.Return))
                    {
                        IsCompleted = true;
                        OnFinish?.Invoke();
                        GUISoundManager.GetSingleton().PlayBuildSound();
                        completed = true;
                    }
                }
                else
                {
                    // Fire again if we haven't been checked for over a second
                    if (_triggerCheck.NeverSet() || _triggerCheck.Since > 1f)
                    {
                        // Fires on the first check, and again when more than a second has passed
                        // on _triggerCheck since the previous check, so returning to this snippet
                        // re-runs its setup.
                        OnStart?.Invoke();
                    }

                    // Updated on every check, so continuous assessment never fires OnStart again.
                    _triggerCheck.Now();

                    if (FnDoItForMe != null)
                    {
                        // Enter runs FnDoItForMe only on task steps that have one. Completion is
                        // still decided by FnTrueWhenCompleted in the same call.
                        if (Input.GetKeyDown(KeyCode.Return))
                        {
                            FnDoItForMe();
                            GUISoundManager.GetSingleton().PlayBeep();
                        }
                    }

                    if (FnTrueWhenCompleted != null)
                    {
                        // Reassigned on each call while false. Once it is true, the outer check
                        // stops any further evaluation.
                        IsCompleted = FnTrueWhenCompleted();

                        if (IsCompleted)
                        {
                            OnFinish?.Invoke();
                            GUISoundManager.GetSingleton().PlaySuccess();
                            completed = true;
                        }
                    }
                }
            }

            return completed;
        }

        public string GifIdentifier { get; set; } = "";

        /// <summary>
        ///     Where the text is
        /// </summary>
        public string Text
        {
            get
            {
                // The hint is added on read and never stored, so setting FnDoItForMe later changes
                // the text shown.
                if (FnDoItForMe == null)
                {
                    return _text;
                }

                return _text + "\n\n <i>\t <color=red>...press ENTER for help with this step </color></i> ";
            }

            // "<<" and ">>" become cyan bold rich text, e.g. "press <<W>>" becomes "press
            // <color=cyan><b>W</b></color>". value must not be null.
            set => this._text = value.Replace("<<", "<color=cyan><b>").Replace(">>", "</b></color>");
        }

        /// <summary>
        ///     What the text will change into when the user has done the steps if any
        /// </summary>
        public string CompletedText
        {
            get => _completedText;
            set => this._completedText = value.Replace("<<", "<color=cyan><b>").Replace(">>", "</b></color>");
        }

        /// <summary>
        ///     because we are not pausing. And we want it to be immediate.
        /// </summary>
        private RealTime _firstAssessed = new RealTime();

        /// <summary>
        ///     triggers on game change
        /// </summary>
        private GameTime _triggerCheck = new GameTime();

        /// <summary>
        ///     Called when the step has been completed by the user. If there is no such function, it's just an info step.
        /// </summary>
        public Func<bool> FnTrueWhenCompleted { get; set; }

        /// <summary>
        ///     called when the user requests that this snippet is done for them .if null, they can't do it for them.
        /// </summary>
        public Action FnDoItForMe { get; set; } = null;

        /// <summary>
        ///     True if there is no action required by the user to pass this step
        /// </summary>
        public bool IsJustInfo => FnTrueWhenCompleted == null;

        /// <summary>
        ///     True iff the user has completed the step
        /// </summary>
        public bool IsCompleted { get; set; }

        /// <summary>
        ///     Is a mini voice over attached to this step? If so, this will play.
        /// </summary>
        public VoiceOver VoiceOver { get; set; } = null;

        /// <summary>
        ///     If you set this, then the camera will 'tween' to that position, then the tutorial party will use it as a
        ///     hint to where to place various marker objects
        /// </summary>
        public Vector3i? MarkerPosition { get; set; } = null;
    }
}
