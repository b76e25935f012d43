/*
 * Runs three guided tours of the recording window as a state machine. Button clicks and public
 * calls issue Transition commands. The transitions table maps the current step plus a command to
 * the next step, and RefreshVisibleState then tells the recording's WelcomeTour which highlight to
 * show. Every step change goes through ChangeCurrentState, so the display is refreshed right after
 * the step is updated. The welcome tour has three steps, the primary tour three and the advanced
 * tour four, and each tour is opened only from Hidden.
 */
using System;
using System.Windows;
using System.Collections.Generic;

namespace Talmevel.Recorder
{
    public class WelcomeTourManager
    {
        /// <summary>
        /// The window whose tour buttons raise the transitions and whose WelcomeTour member renders
        /// each step; it is set once in the constructor.
        /// </summary>
        private Recording recording;

        /// <summary>
        /// Starts as Hidden. The private setter means only the constructor and ChangeCurrentState
        /// can change it.
        /// </summary>
        public TourStep CurrentState { get; private set; }

        /// <summary>
        /// Lookup table keyed by the pair (current step, command). Tuple compares its items by
        /// value, so the key built fresh in GetNextState finds these entries. A pair that is not
        /// listed, such as NextStep at VUMeterExplanation or PrevStep at the first step of any
        /// tour, has no entry and leads to Hidden.
        /// </summary>
        private Dictionary<Tuple<TourStep, Transition>, TourStep> transitions = new Dictionary<Tuple<TourStep, Transition>, TourStep>
        {
            {new Tuple<TourStep, Transition>(TourStep.Hidden, Transition.OpenWelcomeTour), TourStep.FolderAndSessionNaming},
            {new Tuple<TourStep, Transition>(TourStep.FolderAndSessionNaming, Transition.NextStep), TourStep.AudioAndVideoSettingsVerification},
            {new Tuple<TourStep, Transition>(TourStep.FolderAndSessionNaming, Transition.SkipTour), TourStep.Hidden},
            {new Tuple<TourStep, Transition>(TourStep.AudioAndVideoSettingsVerification, Transition.NextStep), TourStep.StartRecording},
            {new Tuple<TourStep, Transition>(TourStep.AudioAndVideoSettingsVerification, Transition.PrevStep), TourStep.FolderAndSessionNaming},
            {new Tuple<TourStep, Transition>(TourStep.StartRecording, Transition.NextStep), TourStep.Hidden},
            {new Tuple<TourStep, Transition>(TourStep.StartRecording, Transition.PrevStep), TourStep.AudioAndVideoSettingsVerification},
            {new Tuple<TourStep, Transition>(TourStep.StartRecording, Transition.SkipTour), TourStep.Hidden},
            {new Tuple<TourStep, Transition>(TourStep.AudioAndVideoSettingsVerification, Transition.SkipTour), TourStep.Hidden},
            {new Tuple<TourStep, Transition>(TourStep.Hidden, Transition.OpenPrimaryTour), TourStep.PrimaryQualitySetting},
            {new Tuple<TourStep, Transition>(TourStep.PrimaryQualitySetting, Transition.NextStep), TourStep.CaptureComputerAudio},
            {new Tuple<TourStep, Transition>(TourStep.CaptureComputerAudio, Transition.NextStep), TourStep.VUMeterExplanation},
            {new Tuple<TourStep, Transition>(TourStep.VUMeterExplanation, Transition.PrevStep), TourStep.CaptureComputerAudio},
            {new Tuple<TourStep, Transition>(TourStep.CaptureComputerAudio, Transition.PrevStep), TourStep.PrimaryQualitySetting},
            {new Tuple<TourStep, Transition>(TourStep.PrimaryQualitySetting, Transition.SkipTour), TourStep.Hidden},
            {new Tuple<TourStep, Transition>(TourStep.CaptureComputerAudio, Transition.SkipTour), TourStep.Hidden},
            {new Tuple<TourStep, Transition>(TourStep.VUMeterExplanation, Transition.SkipTour), TourStep.Hidden},
            {new Tuple<TourStep, Transition>(TourStep.Hidden, Transition.OpenAdvancedTour), TourStep.QualitySettingsExplanation},
            {new Tuple<TourStep, Transition>(TourStep.QualitySettingsExplanation, Transition.NextStep), TourStep.ResolutionExplanation},
            {new Tuple<TourStep, Transition>(TourStep.ResolutionExplanation, Transition.NextStep), TourStep.FramerateExplanation},
            {new Tuple<TourStep, Transition>(TourStep.FramerateExplanation, Transition.NextStep), TourStep.BitrateExplanation},
            {new Tuple<TourStep, Transition>(TourStep.BitrateExplanation, Transition.NextStep), TourStep.Hidden},
            {new Tuple<TourStep, Transition>(TourStep.ResolutionExplanation, Transition.PrevStep), TourStep.QualitySettingsExplanation},
            {new Tuple<TourStep, Transition>(TourStep.FramerateExplanation, Transition.PrevStep), TourStep.ResolutionExplanation},
            {new Tuple<TourStep, Transition>(TourStep.BitrateExplanation, Transition.PrevStep), TourStep.FramerateExplanation},
            {new Tuple<TourStep, Transition>(TourStep.ResolutionExplanation, Transition.SkipTour), TourStep.Hidden},
            {new Tuple<TourStep, Transition>(TourStep.FramerateExplanation, Transition.SkipTour), TourStep.Hidden},
        };

        public enum TourStep
        {
            /// <summary>
            /// Hidden must stay the first member, because its value is the enum default that
            /// GetNextState returns for any pair missing from the table.
            /// </summary>
            Hidden,
            FolderAndSessionNaming,
            AudioAndVideoSettingsVerification,
            StartRecording,
            VUMeterExplanation,
            PrimaryQualitySetting,
            CaptureComputerAudio,
            QualitySettingsExplanation,
            ResolutionExplanation,
            FramerateExplanation,
            BitrateExplanation,
        }

        /// <summary>
        /// Commands fed to the table: NextStep, PrevStep and SkipTour act within a running tour,
        /// and the Open commands start a tour from Hidden.
        /// </summary>
        public enum Transition
        {
            NextStep,
            PrevStep,
            SkipTour,
            OpenWelcomeTour,
            OpenPrimaryTour,
            OpenAdvancedTour
        }

        /// <summary>
        /// Sets Hidden without calling RefreshVisibleState, so no hide call reaches the UI until
        /// the first transition.
        /// </summary>
        public WelcomeTourManager(Recording recording)
        {
            this.recording = recording;
            CurrentState = TourStep.Hidden;
            // Each tour button maps straight to its Open command. Clicking one while another tour
            // is showing has no table entry, so the current tour closes instead of switching.
            recording.PrimaryTourButton.Click += StartPrimarySettingsTour;
            recording.AdvancedTourButton.Click += StartAdvancedTour;
            recording.WelcomeTourButton.Click += StartWelcomeTour;
        }

        public void StartAdvancedTour(object sender, RoutedEventArgs e)
        {
            ChangeCurrentState(Transition.OpenAdvancedTour);
        }

        /// <summary>
        /// Takes a transition command and provides the next state
        /// </summary>
        public TourStep GetNextState(Transition command)
        {
            // Example: at ResolutionExplanation with NextStep, the key (ResolutionExplanation,
            // NextStep) yields FramerateExplanation.
            var transition = new Tuple<TourStep, Transition>(CurrentState, command);
            // The bool result is ignored. On a miss, TryGetValue sets nextState to
            // default(TourStep), which is Hidden, so an unlisted command ends the tour instead of
            // throwing.
            transitions.TryGetValue(transition, out var nextState);

            return nextState;
        }

        /// <summary>
        /// Changes the current state based on the given command and refreshes the state
        /// </summary>
        public TourStep ChangeCurrentState(Transition command)
        {
            // The state is written before the refresh so that RefreshVisibleState reads the new
            // step.
            CurrentState = GetNextState(command);

            // Runs even when the step is unchanged; for example, SkipTour while Hidden repeats the
            // hide call.
            RefreshVisibleState();
            return CurrentState;
        }

        /// <summary>
        /// Starts the primary tour
        /// </summary>
        public void StartPrimarySettingsTour(object sender, RoutedEventArgs e)
        {
            ChangeCurrentState(Transition.OpenPrimaryTour);
        }

        /// <summary>
        /// Starts the welcome tour from the beginning 
        /// </summary>
        public void StartWelcomeTour(object sender, RoutedEventArgs e)
        {
            StartTour();
        }

        /// <summary>
        /// Same entry as the welcome button, for callers without a click event. It opens the tour
        /// only from Hidden; from any other step the missing key hides the tour.
        /// </summary>
        public void StartTour()
        {
            ChangeCurrentState(Transition.OpenWelcomeTour);
        }

        /// <summary>
        /// Ends at Hidden from every step. Steps with a SkipTour entry map to Hidden, and the rest
        /// (BitrateExplanation, QualitySettingsExplanation and Hidden itself) miss the table and
        /// fall back to Hidden.
        /// </summary>
        public void Hide()
        {
            ChangeCurrentState(Transition.SkipTour);
        }

        /// <summary>
        /// Determines which UI component should be showing based on the current tour step
        /// </summary>
        public void RefreshVisibleState()
        {
            // Every TourStep member has a case here, so each step the table can produce calls
            // exactly one WelcomeTour method. A newly added step needs its own case, or the switch
            // does nothing for it.
            switch (CurrentState)
            {
                case TourStep.FolderAndSessionNaming:
                    recording.WelcomeTour.ShowWelcomeTourFolderAndSessionNamingHighlight();
                    break;

                case TourStep.AudioAndVideoSettingsVerification:
                    recording.WelcomeTour.ShowWelcomeTourAudioAndVideoSettingsVerificationHighlight();
                    break;

                case TourStep.StartRecording:
                    recording.WelcomeTour.ShowWelcomeTourStartRecordingHighlight();
                    break;

                case TourStep.Hidden:
                    recording.WelcomeTour.HideWelcomeTour();
                    break;

                case TourStep.PrimaryQualitySetting:
                    recording.WelcomeTour.PrimaryTourQualitySettingsHighlight();
                    break;

                case TourStep.CaptureComputerAudio:
                    recording.WelcomeTour.CaptureComputerAudioHighlight();
                    break;

                // VUMeterExplanation, the last step of the primary tour, uses the advanced audio
                // highlight.
                case TourStep.VUMeterExplanation:
                    recording.WelcomeTour.ShowAdvancedAudioSettingsHighlight();
                    break;

                case TourStep.ResolutionExplanation:
                    recording.WelcomeTour.ShowAdvancedResolutionSettingsHighlight();
                    break;

                case TourStep.FramerateExplanation:
                    recording.WelcomeTour.ShowAdvancedFramerateHighlight();
                    break;

                case TourStep.BitrateExplanation:
                    recording.WelcomeTour.ShowAdvancedBitrateHighlight();
                    break;

                case TourStep.QualitySettingsExplanation:
                    recording.WelcomeTour.ShowQualityBarSettingsHighlight();
                    break;
            }
        }
    }
}
