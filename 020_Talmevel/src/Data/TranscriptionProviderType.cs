/*
 * Transcription provider identifiers grouped by vendor in regions, with explicit numbers from 0 to
 * 65 and gaps at 2–4, 8 and 11. The last region adds a second set of names: some alias existing
 * members (ThreePlayMedia2HourProd equals ThreePlayMedia_SameDay, 12), and the rest continue the
 * numbering from 45.
 */
namespace Talmevel.Data
{
    /// <summary>
    /// Defines the different types of transcription providers
    /// NOTE: Removed accounts should eventually be phased out and removed, but until then they reserve their numbers
    /// </summary>
    public enum TranscriptionProviderType
    {
        // Legacy providers that aren't available anymore for new users, but can have data
        #region Legacy
        DummyProvider = 0,
        Import = 1,
        /// <summary>
        /// Numbers 2 to 4 are skipped before this member, and no member in the enum uses them.
        /// </summary>
        Cielo24Test_Reg = 5,
        LegacyAutomaticSyncDeployed = 6,
        LegacyAutomaticSyncHosted = 7,
        /// <summary>
        /// 8 is skipped before this member and 11 before ThreePlayMedia_SameDay; no member in the
        /// enum uses either number.
        /// </summary>
        Cielo24Test_Rush = 9,
        AutomaticSync_Rush = 10,
        #endregion

        #region ThreePlayMedia
        /// <summary>
        /// ThreePlayMedia_SameDay through ThreePlayMedia_Extended run from 12 to 17, with the test
        /// tier at 16, between Standard and Extended.
        /// </summary>
        ThreePlayMedia_SameDay = 12,
        ThreePlayMedia_Rush = 13,
        ThreePlayMedia_Expedited = 14,
        ThreePlayMedia_Standard = 15,
        ThreePlayMedia_Test = 16,
        ThreePlayMedia_Extended = 17,
        #endregion

        #region Cielo24
        Cielo24_Reg_UserAccount = 18,
        Cielo24_Rush_UserAccount = 19,
        Cielo24Test_UserAccount = 20,
        Cielo24_Critical_UserAccount = 21,
        Cielo24_Backlog_UserAccount = 22,
        #endregion

        #region Automatic Captioning
        Automatic_Machine_Captioning = 23,
        #endregion

        #region Rev
        Rev_Reg_UserAccount = 24,
        RevTest_UserAccount = 25,
        #endregion

        #region VerbitAi
        /// <summary>
        /// The VerbitAi region appears twice: these two members hold 26 and 27, and the later
        /// region adds 40 to 42.
        /// </summary>
        VerbitAi_Reg_UserAccount = 26,
        VerbitAiTest_Reg_UserAccount = 27,
        #endregion

        #region Talmevel
        Talmevel_1day_Critical = 28,
        Talmevel_4day_Extended = 29,
        Talmevel_2day_Standard = 30,
        Talmevel_1day_Test_Critical = 31,
        Talmevel_4day_Test_Extended = 32,
        #endregion

        #region AIMedia
        AIMedia_Reg_UserAccount = 33,
        AIMedia_Test_UserAccount = 34,
        #endregion

        #region zoom
        Zoom_Transcription_Import = 35,
        #endregion

        #region talmevel maintainer services
        Talmevel_1day_Critical_Secondary = 36,
        Talmevel_2day_Standard_Secondary = 37,

        Talmevel_4day_Extended_Secondary = 38,
        Talmevel_ASR_Test_Secondary = 39,
        #endregion

        #region VerbitAi
        VerbitAi_Urgent_UserAccount = 40,
        VerbitAi_Relaxed_UserAccount = 41,
        VerbitAi_CanWait_UserAccount = 42,
        #endregion
        #region Wavel
        Wavel_UserAccount = 43,
        #endregion
        #region Automatic Sync
        AutomaticSyncTest_UserAccount = 44,
        #endregion

        #region The names the transcription provider clients (038) use; the same providers keep their numbers
        /// <summary>
        /// Each alias here equals an older member, so enumerating the values returns that number
        /// twice, formatting it as text may give either name, and an alias and its original cannot
        /// both be case labels in one switch.
        /// </summary>
        Dummy = DummyProvider,
        FileImport = Import,
        ThreePlayMedia2HourProd = ThreePlayMedia_SameDay,
        ThreePlayMedia4HourProd = ThreePlayMedia_Rush,
        ThreePlayMedia8HourProd = ThreePlayMedia_Expedited,
        ThreePlayMedia1DayProd = ThreePlayMedia_Standard,
        ThreePlayMedia5DayProd = ThreePlayMedia_Extended,
        ThreePlayMedia1DayTest = ThreePlayMedia_Test,
        RevBasicProd = Rev_Reg_UserAccount,
        RevBasicTest = RevTest_UserAccount,
        VerbitStandardProd = VerbitAi_Reg_UserAccount,
        VerbitStandardTest = VerbitAiTest_Reg_UserAccount,
        VerbitUrgentProd = VerbitAi_Urgent_UserAccount,
        VerbitRelaxedProd = VerbitAi_Relaxed_UserAccount,
        Verbit_CanWaitPriorityProd = VerbitAi_CanWait_UserAccount,
        AiMediaProd = AIMedia_Reg_UserAccount,
        AiMediaTest = AIMedia_Test_UserAccount,
        AutomaticSyncTest_2_0 = AutomaticSyncTest_UserAccount,
        /// <summary>
        /// New numbers start here at 45, one past AutomaticSyncTest_UserAccount (44).
        /// </summary>
        AutomaticSync = 45,
        AutomaticSync_2_0 = 46,
        Cielo24MachineProd = 47,
        Cielo24FidelityMachineProd = 48,
        Cielo24FidelityMachineTest = 49,
        Cielo24ProfessionalStandardProd1 = 50,
        Cielo24ProfessionalStandardProd3 = 51,
        Cielo24ProfessionalStandardTest = 52,
        Cielo24ProfessionalPriorityTest = 53,
        Cielo24Professional24HourProd = 54,
        Cielo24Professional24HourTest = 55,
        Cielo24ProfessionalCriticalProd3 = 56,
        Cielo24Professional2DayProd3 = 57,
        Cielo24Premium8HourProd3 = 58,
        Cielo24Premium8HourTest = 59,
        Verbit24HoursProd = 60,
        Verbit48HoursProd_1 = 61,
        Verbit96HoursProd = 62,
        VerbitASRTest = 63,
        Box = 64,
        /// <summary>
        /// BoxFree is the highest value, 65; a new provider would take 66.
        /// </summary>
        BoxFree = 65,
        #endregion
    }
}
