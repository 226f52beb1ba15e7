/*
 * Gives code typed access to the game's localized text. Each term is a static read-only string
 * property, and every read calls LocalizationManager.GetTranslation with the term's full key and
 * one fixed set of further arguments. Terms are grouped into nested static classes whose names
 * follow the key prefix, so ScriptLocalization.Inventory_Module.Rage reads the term
 * "Inventory/Module/Rage". Nothing is cached or stored here: every access is a fresh lookup, so
 * the returned text follows the language the manager holds at that moment. The nested classes
 * share no state. Their only common dependency is LocalizationManager, which is named without a
 * using directive and so resolves from namespace I2.Loc or an enclosing scope.
 */
namespace I2.Loc
{
    /// <summary>
    /// A pure container with no fields, constructor or methods of its own, so it holds no state and
    /// cannot be instantiated. Class names map to key prefixes by turning each underscore into a
    /// slash: Inventory_KeyUnique supplies "Inventory/KeyUnique/", and the property name supplies
    /// the final segment. A new term therefore belongs in the nested class named after everything
    /// before its last slash, or in a new nested class named the same way.
    /// </summary>
    public static class ScriptLocalization
    {
        /// <summary>
        /// Holds 34 achievements as 68 properties in strict pairs. Every title X is followed by
        /// XDescription, whose key is "Achievements/" + X + "Description". The pairing exists only
        /// in the names and keys and nothing enforces it, so a new achievement needs both
        /// properties and both terms to keep the pattern whole.
        /// </summary>
        public static class Achievements
        {
            /// <summary>
            /// The property is expression-bodied, so it has no backing field and runs the lookup on
            /// every read. A string a caller kept from before a language switch stays in the old
            /// language, while a fresh read returns the new one. The seven arguments after the key
            /// are the same in every property of this file, so a change to them here should be
            /// copied to all entries, or lookups will behave differently from term to term.
            /// </summary>
            public static string AllArenaMedals => LocalizationManager.GetTranslation("Achievements/AllArenaMedals", true, 0, true, false, null, null, true);
            /// <summary>
            /// This is a term of its own, fetched by a separate call, so whether it resolves has no
            /// bearing on the title read just above it.
            /// </summary>
            public static string AllArenaMedalsDescription => LocalizationManager.GetTranslation("Achievements/AllArenaMedalsDescription", true, 0, true, false, null, null, true);
            /// <summary>
            /// The key literal is the only link to the localization data. Renaming this property
            /// moves no term. Editing the string points the property at a different term, and
            /// nothing checks at compile time that the term exists.
            /// </summary>
            public static string BeatBoss1 => LocalizationManager.GetTranslation("Achievements/BeatBoss1", true, 0, true, false, null, null, true);
            public static string BeatBoss1Description => LocalizationManager.GetTranslation("Achievements/BeatBoss1Description", true, 0, true, false, null, null, true);
            public static string BeatBoss2 => LocalizationManager.GetTranslation("Achievements/BeatBoss2", true, 0, true, false, null, null, true);
            public static string BeatBoss2Description => LocalizationManager.GetTranslation("Achievements/BeatBoss2Description", true, 0, true, false, null, null, true);
            public static string BeatBoss3 => LocalizationManager.GetTranslation("Achievements/BeatBoss3", true, 0, true, false, null, null, true);
            public static string BeatBoss3Description => LocalizationManager.GetTranslation("Achievements/BeatBoss3Description", true, 0, true, false, null, null, true);
            /// <summary>
            /// Members run in ordinal key order, where digits sort before letters, which is why
            /// BeatBoss3 comes before BeatBossBeach. Member order has no effect on any lookup.
            /// </summary>
            public static string BeatBossBeach => LocalizationManager.GetTranslation("Achievements/BeatBossBeach", true, 0, true, false, null, null, true);
            public static string BeatBossBeachDescription => LocalizationManager.GetTranslation("Achievements/BeatBossBeachDescription", true, 0, true, false, null, null, true);
            public static string BeatBossFinal => LocalizationManager.GetTranslation("Achievements/BeatBossFinal", true, 0, true, false, null, null, true);
            public static string BeatBossFinalDescription => LocalizationManager.GetTranslation("Achievements/BeatBossFinalDescription", true, 0, true, false, null, null, true);
            public static string BeatBossSnaker => LocalizationManager.GetTranslation("Achievements/BeatBossSnaker", true, 0, true, false, null, null, true);
            public static string BeatBossSnakerDescription => LocalizationManager.GetTranslation("Achievements/BeatBossSnakerDescription", true, 0, true, false, null, null, true);
            public static string BeatBossTrueLast => LocalizationManager.GetTranslation("Achievements/BeatBossTrueLast", true, 0, true, false, null, null, true);
            public static string BeatBossTrueLastDescription => LocalizationManager.GetTranslation("Achievements/BeatBossTrueLastDescription", true, 0, true, false, null, null, true);
            public static string CompleteArena => LocalizationManager.GetTranslation("Achievements/CompleteArena", true, 0, true, false, null, null, true);
            public static string CompleteArenaDescription => LocalizationManager.GetTranslation("Achievements/CompleteArenaDescription", true, 0, true, false, null, null, true);
            /// <summary>
            /// Easy, Hard and Normal are ordered alphabetically, not by difficulty, and nothing in
            /// this class maps a difficulty setting to one of these three terms. The difficulty
            /// names under Menu_Options (Explorer, Original, Veteran) are separate terms, and this
            /// file draws no link between the two sets.
            /// </summary>
            public static string CompleteGameEasy => LocalizationManager.GetTranslation("Achievements/CompleteGameEasy", true, 0, true, false, null, null, true);
            public static string CompleteGameEasyDescription => LocalizationManager.GetTranslation("Achievements/CompleteGameEasyDescription", true, 0, true, false, null, null, true);
            public static string CompleteGameHard => LocalizationManager.GetTranslation("Achievements/CompleteGameHard", true, 0, true, false, null, null, true);
            public static string CompleteGameHardDescription => LocalizationManager.GetTranslation("Achievements/CompleteGameHardDescription", true, 0, true, false, null, null, true);
            public static string CompleteGameNormal => LocalizationManager.GetTranslation("Achievements/CompleteGameNormal", true, 0, true, false, null, null, true);
            public static string CompleteGameNormalDescription => LocalizationManager.GetTranslation("Achievements/CompleteGameNormalDescription", true, 0, true, false, null, null, true);
            public static string DestroyBigEnemies => LocalizationManager.GetTranslation("Achievements/DestroyBigEnemies", true, 0, true, false, null, null, true);
            public static string DestroyBigEnemiesDescription => LocalizationManager.GetTranslation("Achievements/DestroyBigEnemiesDescription", true, 0, true, false, null, null, true);
            public static string DestroyCoconuts => LocalizationManager.GetTranslation("Achievements/DestroyCoconuts", true, 0, true, false, null, null, true);
            public static string DestroyCoconutsDescription => LocalizationManager.GetTranslation("Achievements/DestroyCoconutsDescription", true, 0, true, false, null, null, true);
            public static string DestroyHouseJars => LocalizationManager.GetTranslation("Achievements/DestroyHouseJars", true, 0, true, false, null, null, true);
            public static string DestroyHouseJarsDescription => LocalizationManager.GetTranslation("Achievements/DestroyHouseJarsDescription", true, 0, true, false, null, null, true);
            public static string DowngradeOnce => LocalizationManager.GetTranslation("Achievements/DowngradeOnce", true, 0, true, false, null, null, true);
            public static string DowngradeOnceDescription => LocalizationManager.GetTranslation("Achievements/DowngradeOnceDescription", true, 0, true, false, null, null, true);
            /// <summary>
            /// Digits inside an identifier are copied into the key unchanged, so this property
            /// reads "Achievements/FallFrom5thFloor". C# only forbids a digit as the first
            /// character of an identifier, so a term whose key segment starts with a digit could
            /// not use its key as the property name.
            /// </summary>
            public static string FallFrom5thFloor => LocalizationManager.GetTranslation("Achievements/FallFrom5thFloor", true, 0, true, false, null, null, true);
            public static string FallFrom5thFloorDescription => LocalizationManager.GetTranslation("Achievements/FallFrom5thFloorDescription", true, 0, true, false, null, null, true);
            public static string FallInWater => LocalizationManager.GetTranslation("Achievements/FallInWater", true, 0, true, false, null, null, true);
            public static string FallInWaterDescription => LocalizationManager.GetTranslation("Achievements/FallInWaterDescription", true, 0, true, false, null, null, true);
            /// <summary>
            /// Find3Scarab and FindAllScarabs are distinct terms with distinct keys. The number
            /// appears only in the key text and no count is passed to the lookup, so any figure
            /// shown is whatever the translated string itself contains.
            /// </summary>
            public static string Find3Scarab => LocalizationManager.GetTranslation("Achievements/Find3Scarab", true, 0, true, false, null, null, true);
            public static string Find3ScarabDescription => LocalizationManager.GetTranslation("Achievements/Find3ScarabDescription", true, 0, true, false, null, null, true);
            public static string FindAllModules => LocalizationManager.GetTranslation("Achievements/FindAllModules", true, 0, true, false, null, null, true);
            public static string FindAllModulesDescription => LocalizationManager.GetTranslation("Achievements/FindAllModulesDescription", true, 0, true, false, null, null, true);
            public static string FindAllScarabs => LocalizationManager.GetTranslation("Achievements/FindAllScarabs", true, 0, true, false, null, null, true);
            public static string FindAllScarabsDescription => LocalizationManager.GetTranslation("Achievements/FindAllScarabsDescription", true, 0, true, false, null, null, true);
            public static string FindEnergyMaxInDoubleSecret => LocalizationManager.GetTranslation("Achievements/FindEnergyMaxInDoubleSecret", true, 0, true, false, null, null, true);
            public static string FindEnergyMaxInDoubleSecretDescription => LocalizationManager.GetTranslation("Achievements/FindEnergyMaxInDoubleSecretDescription", true, 0, true, false, null, null, true);
            public static string FindModuleRage => LocalizationManager.GetTranslation("Achievements/FindModuleRage", true, 0, true, false, null, null, true);
            public static string FindModuleRageDescription => LocalizationManager.GetTranslation("Achievements/FindModuleRageDescription", true, 0, true, false, null, null, true);
            public static string FreeAllNpc => LocalizationManager.GetTranslation("Achievements/FreeAllNpc", true, 0, true, false, null, null, true);
            public static string FreeAllNpcDescription => LocalizationManager.GetTranslation("Achievements/FreeAllNpcDescription", true, 0, true, false, null, null, true);
            public static string ListenBard => LocalizationManager.GetTranslation("Achievements/ListenBard", true, 0, true, false, null, null, true);
            public static string ListenBardDescription => LocalizationManager.GetTranslation("Achievements/ListenBardDescription", true, 0, true, false, null, null, true);
            public static string MeetPrimordialScarab => LocalizationManager.GetTranslation("Achievements/MeetPrimordialScarab", true, 0, true, false, null, null, true);
            public static string MeetPrimordialScarabDescription => LocalizationManager.GetTranslation("Achievements/MeetPrimordialScarabDescription", true, 0, true, false, null, null, true);
            public static string ReadAllLore => LocalizationManager.GetTranslation("Achievements/ReadAllLore", true, 0, true, false, null, null, true);
            public static string ReadAllLoreDescription => LocalizationManager.GetTranslation("Achievements/ReadAllLoreDescription", true, 0, true, false, null, null, true);
            /// <summary>
            /// The identifier copies its key character for character. Because the lookup goes by
            /// the key string, changing this spelling in the literal without the same change in the
            /// localization data, or the reverse, leaves the property pointing at a term name the
            /// data does not hold.
            /// </summary>
            public static string ReuniteFamilly => LocalizationManager.GetTranslation("Achievements/ReuniteFamilly", true, 0, true, false, null, null, true);
            public static string ReuniteFamillyDescription => LocalizationManager.GetTranslation("Achievements/ReuniteFamillyDescription", true, 0, true, false, null, null, true);
            public static string TheEnd => LocalizationManager.GetTranslation("Achievements/TheEnd", true, 0, true, false, null, null, true);
            public static string TheEndDescription => LocalizationManager.GetTranslation("Achievements/TheEndDescription", true, 0, true, false, null, null, true);
            public static string UseGun => LocalizationManager.GetTranslation("Achievements/UseGun", true, 0, true, false, null, null, true);
            public static string UseGunDescription => LocalizationManager.GetTranslation("Achievements/UseGunDescription", true, 0, true, false, null, null, true);
            public static string WakeUpTree => LocalizationManager.GetTranslation("Achievements/WakeUpTree", true, 0, true, false, null, null, true);
            public static string WakeUpTreeDescription => LocalizationManager.GetTranslation("Achievements/WakeUpTreeDescription", true, 0, true, false, null, null, true);
            public static string WakeUpTurtle => LocalizationManager.GetTranslation("Achievements/WakeUpTurtle", true, 0, true, false, null, null, true);
            public static string WakeUpTurtleDescription => LocalizationManager.GetTranslation("Achievements/WakeUpTurtleDescription", true, 0, true, false, null, null, true);
            public static string WinAllRaces => LocalizationManager.GetTranslation("Achievements/WinAllRaces", true, 0, true, false, null, null, true);
            public static string WinAllRacesDescription => LocalizationManager.GetTranslation("Achievements/WinAllRacesDescription", true, 0, true, false, null, null, true);
            /// <summary>
            /// This is the last pair of the class. WinRace and WinAllRaces are separate terms, and
            /// ordinal order puts WinAllRaces first because 'A' precedes 'R'.
            /// </summary>
            public static string WinRace => LocalizationManager.GetTranslation("Achievements/WinRace", true, 0, true, false, null, null, true);
            public static string WinRaceDescription => LocalizationManager.GetTranslation("Achievements/WinRaceDescription", true, 0, true, false, null, null, true);
        }

        /// <summary>
        /// Holds 17 credits terms, which are not paired like the achievements. Only SpecialThanks
        /// has a companion term, SpecialThanksContent.
        /// </summary>
        public static class Credits
        {
            /// <summary>
            /// AGameMadeBy comes before Arts in ordinal order because uppercase 'G' sorts before
            /// lowercase 'r'. The key keeps the identifier's capitalization exactly.
            /// </summary>
            public static string AGameMadeBy => LocalizationManager.GetTranslation("Credits/AGameMadeBy", true, 0, true, false, null, null, true);
            public static string Arts => LocalizationManager.GetTranslation("Credits/Arts", true, 0, true, false, null, null, true);
            /// <summary>
            /// As with every entry, only the key literal reaches the lookup. Callers could see a
            /// renamed identifier without the term changing, as long as the string stays as it is.
            /// </summary>
            public static string BuisinessPartner => LocalizationManager.GetTranslation("Credits/BuisinessPartner", true, 0, true, false, null, null, true);
            public static string Consultant => LocalizationManager.GetTranslation("Credits/Consultant", true, 0, true, false, null, null, true);
            public static string DiscordMod => LocalizationManager.GetTranslation("Credits/DiscordMod", true, 0, true, false, null, null, true);
            public static string GameDesign => LocalizationManager.GetTranslation("Credits/GameDesign", true, 0, true, false, null, null, true);
            public static string Internships => LocalizationManager.GetTranslation("Credits/Internships", true, 0, true, false, null, null, true);
            public static string Localization => LocalizationManager.GetTranslation("Credits/Localization", true, 0, true, false, null, null, true);
            public static string Marketing => LocalizationManager.GetTranslation("Credits/Marketing", true, 0, true, false, null, null, true);
            public static string MusicAdaptation => LocalizationManager.GetTranslation("Credits/MusicAdaptation", true, 0, true, false, null, null, true);
            public static string MusicSound => LocalizationManager.GetTranslation("Credits/MusicSound", true, 0, true, false, null, null, true);
            public static string Playtesters => LocalizationManager.GetTranslation("Credits/Playtesters", true, 0, true, false, null, null, true);
            public static string Programming => LocalizationManager.GetTranslation("Credits/Programming", true, 0, true, false, null, null, true);
            public static string SoundsFrom => LocalizationManager.GetTranslation("Credits/SoundsFrom", true, 0, true, false, null, null, true);
            public static string SpecialThanks => LocalizationManager.GetTranslation("Credits/SpecialThanks", true, 0, true, false, null, null, true);
            /// <summary>
            /// SpecialThanksContent is the only Credits property ending in Content. Its key appends
            /// "Content" to the heading's key, and it is read by its own call, separate from
            /// SpecialThanks.
            /// </summary>
            public static string SpecialThanksContent => LocalizationManager.GetTranslation("Credits/SpecialThanksContent", true, 0, true, false, null, null, true);
            public static string UIUX => LocalizationManager.GetTranslation("Credits/UIUX", true, 0, true, false, null, null, true);
        }

        /// <summary>
        /// Holds 27 dialog terms. The numbered runs (Intro1–2, ArenaBoss1–4, Ending1–3,
        /// LoreTablet1–5, PostCredit1–2 and TrueEnding1–6) are separate properties with their own
        /// literal keys, not an indexed list. Stepping through a run means naming each property in
        /// turn, because this class offers no way to build a key from a number.
        /// </summary>
        public static class Dialogs
        {
            public static string ArenaBoss1 => LocalizationManager.GetTranslation("Dialogs/ArenaBoss1", true, 0, true, false, null, null, true);
            public static string ArenaBoss2 => LocalizationManager.GetTranslation("Dialogs/ArenaBoss2", true, 0, true, false, null, null, true);
            public static string ArenaBoss3 => LocalizationManager.GetTranslation("Dialogs/ArenaBoss3", true, 0, true, false, null, null, true);
            public static string ArenaBoss4 => LocalizationManager.GetTranslation("Dialogs/ArenaBoss4", true, 0, true, false, null, null, true);
            /// <summary>
            /// Ending1 to Ending3 and the TrueEnding run are unrelated terms whose keys share
            /// nothing beyond "Dialogs/". Reading one run never touches the other.
            /// </summary>
            public static string Ending1 => LocalizationManager.GetTranslation("Dialogs/Ending1", true, 0, true, false, null, null, true);
            public static string Ending2 => LocalizationManager.GetTranslation("Dialogs/Ending2", true, 0, true, false, null, null, true);
            public static string Ending3 => LocalizationManager.GetTranslation("Dialogs/Ending3", true, 0, true, false, null, null, true);
            public static string FirstDeath => LocalizationManager.GetTranslation("Dialogs/FirstDeath", true, 0, true, false, null, null, true);
            public static string Intro1 => LocalizationManager.GetTranslation("Dialogs/Intro1", true, 0, true, false, null, null, true);
            public static string Intro2 => LocalizationManager.GetTranslation("Dialogs/Intro2", true, 0, true, false, null, null, true);
            /// <summary>
            /// LoreTablet1 to LoreTablet5 are distinct from Inventory_Other.LoreTablet and
            /// Inventory_OtherDescription.LoreTablet, which resolve "Inventory/Other/LoreTablet"
            /// and "Inventory/OtherDescription/LoreTablet". The same name maps to a different term
            /// in each nested class.
            /// </summary>
            public static string LoreTablet1 => LocalizationManager.GetTranslation("Dialogs/LoreTablet1", true, 0, true, false, null, null, true);
            public static string LoreTablet2 => LocalizationManager.GetTranslation("Dialogs/LoreTablet2", true, 0, true, false, null, null, true);
            public static string LoreTablet3 => LocalizationManager.GetTranslation("Dialogs/LoreTablet3", true, 0, true, false, null, null, true);
            public static string LoreTablet4 => LocalizationManager.GetTranslation("Dialogs/LoreTablet4", true, 0, true, false, null, null, true);
            public static string LoreTablet5 => LocalizationManager.GetTranslation("Dialogs/LoreTablet5", true, 0, true, false, null, null, true);
            /// <summary>
            /// Meet, PowerFound and SpiritFound are single, unnumbered terms. Each returns one
            /// whole translated string, and this class does not split it into steps.
            /// </summary>
            public static string Meet => LocalizationManager.GetTranslation("Dialogs/Meet", true, 0, true, false, null, null, true);
            public static string PostCredit1 => LocalizationManager.GetTranslation("Dialogs/PostCredit1", true, 0, true, false, null, null, true);
            public static string PostCredit2 => LocalizationManager.GetTranslation("Dialogs/PostCredit2", true, 0, true, false, null, null, true);
            public static string PowerFound => LocalizationManager.GetTranslation("Dialogs/PowerFound", true, 0, true, false, null, null, true);
            public static string SpiritFound => LocalizationManager.GetTranslation("Dialogs/SpiritFound", true, 0, true, false, null, null, true);
            public static string TrueEnding1 => LocalizationManager.GetTranslation("Dialogs/TrueEnding1", true, 0, true, false, null, null, true);
            /// <summary>
            /// The TrueEnding run has no plain TrueEnding2. Its second step is split into
            /// TrueEnding2Complete and TrueEnding2Missing, two terms whose getters are both
            /// unconditional, so this class does not choose between them.
            /// </summary>
            public static string TrueEnding2Complete => LocalizationManager.GetTranslation("Dialogs/TrueEnding2Complete", true, 0, true, false, null, null, true);
            public static string TrueEnding2Missing => LocalizationManager.GetTranslation("Dialogs/TrueEnding2Missing", true, 0, true, false, null, null, true);
            public static string TrueEnding3 => LocalizationManager.GetTranslation("Dialogs/TrueEnding3", true, 0, true, false, null, null, true);
            public static string TrueEnding4 => LocalizationManager.GetTranslation("Dialogs/TrueEnding4", true, 0, true, false, null, null, true);
            public static string TrueEnding5 => LocalizationManager.GetTranslation("Dialogs/TrueEnding5", true, 0, true, false, null, null, true);
            /// <summary>
            /// TrueEnding6 closes the run at six only because no further property exists. A seventh
            /// step would need both a new property and a new term in the data.
            /// </summary>
            public static string TrueEnding6 => LocalizationManager.GetTranslation("Dialogs/TrueEnding6", true, 0, true, false, null, null, true);
        }

        /// <summary>
        /// Four statistic labels. No value is passed to these lookups, so each getter returns the
        /// stored label text alone, and this class fills in no count or time.
        /// </summary>
        public static class GameStats
        {
            public static string CoconutDestroyed => LocalizationManager.GetTranslation("GameStats/CoconutDestroyed", true, 0, true, false, null, null, true);
            public static string PlayerDeath => LocalizationManager.GetTranslation("GameStats/PlayerDeath", true, 0, true, false, null, null, true);
            public static string Playtime => LocalizationManager.GetTranslation("GameStats/Playtime", true, 0, true, false, null, null, true);
            public static string ScarabCaught => LocalizationManager.GetTranslation("GameStats/ScarabCaught", true, 0, true, false, null, null, true);
        }

        /// <summary>
        /// Holds 44 input prompt terms. Several names recur in other nested classes under different
        /// keys: Pause in Menu_Button, and Boost, Dash, Hover and Supershot in Inventory_Skill. So
        /// InputPrompt.Dash reads "InputPrompt/Dash", while Inventory_Skill.Dash reads
        /// "Inventory/Skill/Dash". Inside this class the simple name Map binds to the Map property,
        /// so code here would need ScriptLocalization.Map to reach the sibling class.
        /// </summary>
        public static class InputPrompt
        {
            public static string Actions => LocalizationManager.GetTranslation("InputPrompt/Actions", true, 0, true, false, null, null, true);
            public static string Awaken => LocalizationManager.GetTranslation("InputPrompt/Awaken", true, 0, true, false, null, null, true);
            public static string Boost => LocalizationManager.GetTranslation("InputPrompt/Boost", true, 0, true, false, null, null, true);
            public static string Cancel => LocalizationManager.GetTranslation("InputPrompt/Cancel", true, 0, true, false, null, null, true);
            public static string Continue => LocalizationManager.GetTranslation("InputPrompt/Continue", true, 0, true, false, null, null, true);
            public static string Dash => LocalizationManager.GetTranslation("InputPrompt/Dash", true, 0, true, false, null, null, true);
            public static string Decrypt => LocalizationManager.GetTranslation("InputPrompt/Decrypt", true, 0, true, false, null, null, true);
            public static string DeleteSave => LocalizationManager.GetTranslation("InputPrompt/DeleteSave", true, 0, true, false, null, null, true);
            public static string Down => LocalizationManager.GetTranslation("InputPrompt/Down", true, 0, true, false, null, null, true);
            public static string Downgrade => LocalizationManager.GetTranslation("InputPrompt/Downgrade", true, 0, true, false, null, null, true);
            /// <summary>
            /// Gamepad and KeyboardMouse, like PS3, PS4, Xbox360 and XboxOneX below, are labels
            /// only. This class detects no device and returns the term text for whichever property
            /// is read.
            /// </summary>
            public static string Gamepad => LocalizationManager.GetTranslation("InputPrompt/Gamepad", true, 0, true, false, null, null, true);
            public static string Heal => LocalizationManager.GetTranslation("InputPrompt/Heal", true, 0, true, false, null, null, true);
            public static string Hover => LocalizationManager.GetTranslation("InputPrompt/Hover", true, 0, true, false, null, null, true);
            public static string Interact => LocalizationManager.GetTranslation("InputPrompt/Interact", true, 0, true, false, null, null, true);
            public static string Inventory => LocalizationManager.GetTranslation("InputPrompt/Inventory", true, 0, true, false, null, null, true);
            public static string KeyboardMouse => LocalizationManager.GetTranslation("InputPrompt/KeyboardMouse", true, 0, true, false, null, null, true);
            public static string Left => LocalizationManager.GetTranslation("InputPrompt/Left", true, 0, true, false, null, null, true);
            public static string Map => LocalizationManager.GetTranslation("InputPrompt/Map", true, 0, true, false, null, null, true);
            /// <summary>
            /// MapMove, MapZoom, MapZoomIn and MapZoomOut are four independent terms. MapZoom is
            /// not assembled from the In and Out terms, so each needs its own entry in the data.
            /// </summary>
            public static string MapMove => LocalizationManager.GetTranslation("InputPrompt/MapMove", true, 0, true, false, null, null, true);
            public static string MapZoom => LocalizationManager.GetTranslation("InputPrompt/MapZoom", true, 0, true, false, null, null, true);
            public static string MapZoomIn => LocalizationManager.GetTranslation("InputPrompt/MapZoomIn", true, 0, true, false, null, null, true);
            public static string MapZoomOut => LocalizationManager.GetTranslation("InputPrompt/MapZoomOut", true, 0, true, false, null, null, true);
            public static string Move => LocalizationManager.GetTranslation("InputPrompt/Move", true, 0, true, false, null, null, true);
            public static string MoveSlow => LocalizationManager.GetTranslation("InputPrompt/MoveSlow", true, 0, true, false, null, null, true);
            /// <summary>
            /// PS3 and PS4 come before Pause because ordinal order compares uppercase 'S' with
            /// lowercase 'a', and uppercase letters sort first.
            /// </summary>
            public static string PS3 => LocalizationManager.GetTranslation("InputPrompt/PS3", true, 0, true, false, null, null, true);
            public static string PS4 => LocalizationManager.GetTranslation("InputPrompt/PS4", true, 0, true, false, null, null, true);
            /// <summary>
            /// This has the same property name as Menu_Button.Pause but the key
            /// "InputPrompt/Pause". The two are distinct terms that may carry different text, so
            /// the nested class a caller names decides which one is shown.
            /// </summary>
            public static string Pause => LocalizationManager.GetTranslation("InputPrompt/Pause", true, 0, true, false, null, null, true);
            public static string PowerAlly => LocalizationManager.GetTranslation("InputPrompt/PowerAlly", true, 0, true, false, null, null, true);
            public static string PowerBomb => LocalizationManager.GetTranslation("InputPrompt/PowerBomb", true, 0, true, false, null, null, true);
            public static string PowerSlow => LocalizationManager.GetTranslation("InputPrompt/PowerSlow", true, 0, true, false, null, null, true);
            public static string Read => LocalizationManager.GetTranslation("InputPrompt/Read", true, 0, true, false, null, null, true);
            public static string RenouncePower => LocalizationManager.GetTranslation("InputPrompt/RenouncePower", true, 0, true, false, null, null, true);
            public static string Right => LocalizationManager.GetTranslation("InputPrompt/Right", true, 0, true, false, null, null, true);
            public static string Scan => LocalizationManager.GetTranslation("InputPrompt/Scan", true, 0, true, false, null, null, true);
            public static string Shoot => LocalizationManager.GetTranslation("InputPrompt/Shoot", true, 0, true, false, null, null, true);
            public static string Submit => LocalizationManager.GetTranslation("InputPrompt/Submit", true, 0, true, false, null, null, true);
            /// <summary>
            /// This is one of three Supershot properties in this file, with keys
            /// "InputPrompt/Supershot", "Inventory/Skill/Supershot" and
            /// "Inventory/Stats/Supershot". Editing one term's text leaves the other two as they
            /// are.
            /// </summary>
            public static string Supershot => LocalizationManager.GetTranslation("InputPrompt/Supershot", true, 0, true, false, null, null, true);
            public static string Trade => LocalizationManager.GetTranslation("InputPrompt/Trade", true, 0, true, false, null, null, true);
            public static string Unlock => LocalizationManager.GetTranslation("InputPrompt/Unlock", true, 0, true, false, null, null, true);
            public static string Up => LocalizationManager.GetTranslation("InputPrompt/Up", true, 0, true, false, null, null, true);
            public static string Upgrade => LocalizationManager.GetTranslation("InputPrompt/Upgrade", true, 0, true, false, null, null, true);
            public static string UpgradeYourShip => LocalizationManager.GetTranslation("InputPrompt/UpgradeYourShip", true, 0, true, false, null, null, true);
            public static string Xbox360 => LocalizationManager.GetTranslation("InputPrompt/Xbox360", true, 0, true, false, null, null, true);
            /// <summary>
            /// XboxOneX follows Xbox360 because '3' sorts before 'O'. It is the last InputPrompt
            /// entry.
            /// </summary>
            public static string XboxOneX => LocalizationManager.GetTranslation("InputPrompt/XboxOneX", true, 0, true, false, null, null, true);
        }

        /// <summary>
        /// The underscore in the class name stands for a slash, so Darker here reads
        /// "Inventory/KeyUnique/Darker", a three-segment key. Its three names match
        /// Inventory_KeyUniqueDescription one for one, giving each item a name term and a
        /// description term.
        /// </summary>
        public static class Inventory_KeyUnique
        {
            public static string Darker => LocalizationManager.GetTranslation("Inventory/KeyUnique/Darker", true, 0, true, false, null, null, true);
            public static string FinalBoss => LocalizationManager.GetTranslation("Inventory/KeyUnique/FinalBoss", true, 0, true, false, null, null, true);
            public static string Scarab => LocalizationManager.GetTranslation("Inventory/KeyUnique/Scarab", true, 0, true, false, null, null, true);
        }

        /// <summary>
        /// Uses the same three names as Inventory_KeyUnique, with keys that differ only in the
        /// middle segment. Adding an item to one class without the other leaves that item with a
        /// name but no description term here, or the reverse.
        /// </summary>
        public static class Inventory_KeyUniqueDescription
        {
            public static string Darker => LocalizationManager.GetTranslation("Inventory/KeyUniqueDescription/Darker", true, 0, true, false, null, null, true);
            public static string FinalBoss => LocalizationManager.GetTranslation("Inventory/KeyUniqueDescription/FinalBoss", true, 0, true, false, null, null, true);
            public static string Scarab => LocalizationManager.GetTranslation("Inventory/KeyUniqueDescription/Scarab", true, 0, true, false, null, null, true);
        }

        /// <summary>
        /// Holds 17 module names. Inventory_ModuleDescription has these same 17 names plus
        /// MissingItem, so the description for any name here sits under the same property name in
        /// that class.
        /// </summary>
        public static class Inventory_Module
        {
            public static string BlueBullet => LocalizationManager.GetTranslation("Inventory/Module/BlueBullet", true, 0, true, false, null, null, true);
            public static string BoostCost => LocalizationManager.GetTranslation("Inventory/Module/BoostCost", true, 0, true, false, null, null, true);
            public static string CollectableScan => LocalizationManager.GetTranslation("Inventory/Module/CollectableScan", true, 0, true, false, null, null, true);
            public static string Compass => LocalizationManager.GetTranslation("Inventory/Module/Compass", true, 0, true, false, null, null, true);
            public static string FreePower => LocalizationManager.GetTranslation("Inventory/Module/FreePower", true, 0, true, false, null, null, true);
            public static string HearthCrystal => LocalizationManager.GetTranslation("Inventory/Module/HearthCrystal", true, 0, true, false, null, null, true);
            public static string HpDrop => LocalizationManager.GetTranslation("Inventory/Module/HpDrop", true, 0, true, false, null, null, true);
            /// <summary>
            /// IdolAlly, IdolBomb and IdolSlow are terms separate from InputPrompt.PowerAlly,
            /// PowerBomb and PowerSlow, and from Inventory_Stats.PowerAllyLevel and its two
            /// siblings. No key in this file is derived from another, so each term must be kept in
            /// the localization data on its own.
            /// </summary>
            public static string IdolAlly => LocalizationManager.GetTranslation("Inventory/Module/IdolAlly", true, 0, true, false, null, null, true);
            public static string IdolBomb => LocalizationManager.GetTranslation("Inventory/Module/IdolBomb", true, 0, true, false, null, null, true);
            public static string IdolSlow => LocalizationManager.GetTranslation("Inventory/Module/IdolSlow", true, 0, true, false, null, null, true);
            public static string Overcharge => LocalizationManager.GetTranslation("Inventory/Module/Overcharge", true, 0, true, false, null, null, true);
            public static string PrimordialCrystal => LocalizationManager.GetTranslation("Inventory/Module/PrimordialCrystal", true, 0, true, false, null, null, true);
            public static string Rage => LocalizationManager.GetTranslation("Inventory/Module/Rage", true, 0, true, false, null, null, true);
            public static string Retaliation => LocalizationManager.GetTranslation("Inventory/Module/Retaliation", true, 0, true, false, null, null, true);
            public static string SpiritDash => LocalizationManager.GetTranslation("Inventory/Module/SpiritDash", true, 0, true, false, null, null, true);
            public static string Teleport => LocalizationManager.GetTranslation("Inventory/Module/Teleport", true, 0, true, false, null, null, true);
            public static string XpGain => LocalizationManager.GetTranslation("Inventory/Module/XpGain", true, 0, true, false, null, null, true);
        }

        /// <summary>
        /// Mirrors Inventory_Module name for name under the prefix "Inventory/ModuleDescription/",
        /// with one extra entry.
        /// </summary>
        public static class Inventory_ModuleDescription
        {
            public static string BlueBullet => LocalizationManager.GetTranslation("Inventory/ModuleDescription/BlueBullet", true, 0, true, false, null, null, true);
            public static string BoostCost => LocalizationManager.GetTranslation("Inventory/ModuleDescription/BoostCost", true, 0, true, false, null, null, true);
            public static string CollectableScan => LocalizationManager.GetTranslation("Inventory/ModuleDescription/CollectableScan", true, 0, true, false, null, null, true);
            public static string Compass => LocalizationManager.GetTranslation("Inventory/ModuleDescription/Compass", true, 0, true, false, null, null, true);
            public static string FreePower => LocalizationManager.GetTranslation("Inventory/ModuleDescription/FreePower", true, 0, true, false, null, null, true);
            public static string HearthCrystal => LocalizationManager.GetTranslation("Inventory/ModuleDescription/HearthCrystal", true, 0, true, false, null, null, true);
            public static string HpDrop => LocalizationManager.GetTranslation("Inventory/ModuleDescription/HpDrop", true, 0, true, false, null, null, true);
            public static string IdolAlly => LocalizationManager.GetTranslation("Inventory/ModuleDescription/IdolAlly", true, 0, true, false, null, null, true);
            public static string IdolBomb => LocalizationManager.GetTranslation("Inventory/ModuleDescription/IdolBomb", true, 0, true, false, null, null, true);
            public static string IdolSlow => LocalizationManager.GetTranslation("Inventory/ModuleDescription/IdolSlow", true, 0, true, false, null, null, true);
            /// <summary>
            /// MissingItem is the only entry here with no Inventory_Module counterpart. Code that
            /// pairs names across the two classes will find no Inventory_Module.MissingItem.
            /// </summary>
            public static string MissingItem => LocalizationManager.GetTranslation("Inventory/ModuleDescription/MissingItem", true, 0, true, false, null, null, true);
            public static string Overcharge => LocalizationManager.GetTranslation("Inventory/ModuleDescription/Overcharge", true, 0, true, false, null, null, true);
            public static string PrimordialCrystal => LocalizationManager.GetTranslation("Inventory/ModuleDescription/PrimordialCrystal", true, 0, true, false, null, null, true);
            public static string Rage => LocalizationManager.GetTranslation("Inventory/ModuleDescription/Rage", true, 0, true, false, null, null, true);
            public static string Retaliation => LocalizationManager.GetTranslation("Inventory/ModuleDescription/Retaliation", true, 0, true, false, null, null, true);
            public static string SpiritDash => LocalizationManager.GetTranslation("Inventory/ModuleDescription/SpiritDash", true, 0, true, false, null, null, true);
            public static string Teleport => LocalizationManager.GetTranslation("Inventory/ModuleDescription/Teleport", true, 0, true, false, null, null, true);
            public static string XpGain => LocalizationManager.GetTranslation("Inventory/ModuleDescription/XpGain", true, 0, true, false, null, null, true);
        }

        /// <summary>
        /// Holds five terms. Only LoreTablet and MapFragment have descriptions, in
        /// Inventory_OtherDescription; Cost, Level and LevelUp have none in this file.
        /// </summary>
        public static class Inventory_Other
        {
            public static string Cost => LocalizationManager.GetTranslation("Inventory/Other/Cost", true, 0, true, false, null, null, true);
            public static string Level => LocalizationManager.GetTranslation("Inventory/Other/Level", true, 0, true, false, null, null, true);
            /// <summary>
            /// LevelUp is not formed as Level plus a suffix at lookup time. Each property passes
            /// its whole key as one literal, so the two terms are fully independent.
            /// </summary>
            public static string LevelUp => LocalizationManager.GetTranslation("Inventory/Other/LevelUp", true, 0, true, false, null, null, true);
            public static string LoreTablet => LocalizationManager.GetTranslation("Inventory/Other/LoreTablet", true, 0, true, false, null, null, true);
            public static string MapFragment => LocalizationManager.GetTranslation("Inventory/Other/MapFragment", true, 0, true, false, null, null, true);
        }

        /// <summary>
        /// Two entries, matching LoreTablet and MapFragment in Inventory_Other by name, keyed under
        /// "Inventory/OtherDescription/".
        /// </summary>
        public static class Inventory_OtherDescription
        {
            public static string LoreTablet => LocalizationManager.GetTranslation("Inventory/OtherDescription/LoreTablet", true, 0, true, false, null, null, true);
            public static string MapFragment => LocalizationManager.GetTranslation("Inventory/OtherDescription/MapFragment", true, 0, true, false, null, null, true);
        }

        /// <summary>
        /// Holds four skill names: Boost, Dash, Hover and Supershot. Each also exists as an
        /// InputPrompt property under a different key, and this file has no description class for
        /// skills.
        /// </summary>
        public static class Inventory_Skill
        {
            public static string Boost => LocalizationManager.GetTranslation("Inventory/Skill/Boost", true, 0, true, false, null, null, true);
            public static string Dash => LocalizationManager.GetTranslation("Inventory/Skill/Dash", true, 0, true, false, null, null, true);
            public static string Hover => LocalizationManager.GetTranslation("Inventory/Skill/Hover", true, 0, true, false, null, null, true);
            public static string Supershot => LocalizationManager.GetTranslation("Inventory/Skill/Supershot", true, 0, true, false, null, null, true);
        }

        /// <summary>
        /// Holds 15 stat labels. Inventory_StatsDescription covers only five of them (Energy, Hp
        /// and the three Power...Level entries), so the other ten have no description term here.
        /// </summary>
        public static class Inventory_Stats
        {
            public static string BoostSpeed => LocalizationManager.GetTranslation("Inventory/Stats/BoostSpeed", true, 0, true, false, null, null, true);
            public static string BulletDamage => LocalizationManager.GetTranslation("Inventory/Stats/BulletDamage", true, 0, true, false, null, null, true);
            public static string BulletNumber => LocalizationManager.GetTranslation("Inventory/Stats/BulletNumber", true, 0, true, false, null, null, true);
            public static string BulletSpeed => LocalizationManager.GetTranslation("Inventory/Stats/BulletSpeed", true, 0, true, false, null, null, true);
            public static string CriticChance => LocalizationManager.GetTranslation("Inventory/Stats/CriticChance", true, 0, true, false, null, null, true);
            public static string Energy => LocalizationManager.GetTranslation("Inventory/Stats/Energy", true, 0, true, false, null, null, true);
            public static string FireRange => LocalizationManager.GetTranslation("Inventory/Stats/FireRange", true, 0, true, false, null, null, true);
            public static string FireRate => LocalizationManager.GetTranslation("Inventory/Stats/FireRate", true, 0, true, false, null, null, true);
            public static string Hp => LocalizationManager.GetTranslation("Inventory/Stats/Hp", true, 0, true, false, null, null, true);
            public static string Maxed => LocalizationManager.GetTranslation("Inventory/Stats/Maxed", true, 0, true, false, null, null, true);
            public static string MoveSpeed => LocalizationManager.GetTranslation("Inventory/Stats/MoveSpeed", true, 0, true, false, null, null, true);
            /// <summary>
            /// PowerAllyLevel, PowerBombLevel and PowerSlowLevel each have a description under the
            /// same name in Inventory_StatsDescription. The name is the only tie, and no lookup
            /// here reads both.
            /// </summary>
            public static string PowerAllyLevel => LocalizationManager.GetTranslation("Inventory/Stats/PowerAllyLevel", true, 0, true, false, null, null, true);
            public static string PowerBombLevel => LocalizationManager.GetTranslation("Inventory/Stats/PowerBombLevel", true, 0, true, false, null, null, true);
            public static string PowerSlowLevel => LocalizationManager.GetTranslation("Inventory/Stats/PowerSlowLevel", true, 0, true, false, null, null, true);
            public static string Supershot => LocalizationManager.GetTranslation("Inventory/Stats/Supershot", true, 0, true, false, null, null, true);
        }

        /// <summary>
        /// Five entries, each named after an Inventory_Stats property and keyed under
        /// "Inventory/StatsDescription/".
        /// </summary>
        public static class Inventory_StatsDescription
        {
            public static string Energy => LocalizationManager.GetTranslation("Inventory/StatsDescription/Energy", true, 0, true, false, null, null, true);
            public static string Hp => LocalizationManager.GetTranslation("Inventory/StatsDescription/Hp", true, 0, true, false, null, null, true);
            public static string PowerAllyLevel => LocalizationManager.GetTranslation("Inventory/StatsDescription/PowerAllyLevel", true, 0, true, false, null, null, true);
            public static string PowerBombLevel => LocalizationManager.GetTranslation("Inventory/StatsDescription/PowerBombLevel", true, 0, true, false, null, null, true);
            public static string PowerSlowLevel => LocalizationManager.GetTranslation("Inventory/StatsDescription/PowerSlowLevel", true, 0, true, false, null, null, true);
        }

        /// <summary>
        /// Holds 14 terms under the single flat prefix "Map/", with no sub-grouping in the keys.
        /// The class shares its name with the InputPrompt.Map property; from outside InputPrompt,
        /// ScriptLocalization.Map names this class.
        /// </summary>
        public static class Map
        {
            public static string Abyss => LocalizationManager.GetTranslation("Map/Abyss", true, 0, true, false, null, null, true);
            public static string Beach => LocalizationManager.GetTranslation("Map/Beach", true, 0, true, false, null, null, true);
            public static string Desert => LocalizationManager.GetTranslation("Map/Desert", true, 0, true, false, null, null, true);
            public static string DistressSignal => LocalizationManager.GetTranslation("Map/DistressSignal", true, 0, true, false, null, null, true);
            public static string Forest => LocalizationManager.GetTranslation("Map/Forest", true, 0, true, false, null, null, true);
            public static string Green => LocalizationManager.GetTranslation("Map/Green", true, 0, true, false, null, null, true);
            public static string Junkyard => LocalizationManager.GetTranslation("Map/Junkyard", true, 0, true, false, null, null, true);
            public static string MainObjective => LocalizationManager.GetTranslation("Map/MainObjective", true, 0, true, false, null, null, true);
            public static string OverworldMap => LocalizationManager.GetTranslation("Map/OverworldMap", true, 0, true, false, null, null, true);
            public static string PowerSignal => LocalizationManager.GetTranslation("Map/PowerSignal", true, 0, true, false, null, null, true);
            public static string ScanRequired => LocalizationManager.GetTranslation("Map/ScanRequired", true, 0, true, false, null, null, true);
            public static string SunkenCity => LocalizationManager.GetTranslation("Map/SunkenCity", true, 0, true, false, null, null, true);
            public static string Swamp => LocalizationManager.GetTranslation("Map/Swamp", true, 0, true, false, null, null, true);
            public static string UnknownPosition => LocalizationManager.GetTranslation("Map/UnknownPosition", true, 0, true, false, null, null, true);
        }

        /// <summary>
        /// Holds 15 button labels under "Menu/Button/". Yes, No and Ok are three separate terms,
        /// each fetched by its own call.
        /// </summary>
        public static class Menu_Button
        {
            public static string Back => LocalizationManager.GetTranslation("Menu/Button/Back", true, 0, true, false, null, null, true);
            public static string CustomizeControls => LocalizationManager.GetTranslation("Menu/Button/CustomizeControls", true, 0, true, false, null, null, true);
            public static string Feedback => LocalizationManager.GetTranslation("Menu/Button/Feedback", true, 0, true, false, null, null, true);
            public static string MainMenu => LocalizationManager.GetTranslation("Menu/Button/MainMenu", true, 0, true, false, null, null, true);
            public static string Newsletter => LocalizationManager.GetTranslation("Menu/Button/Newsletter", true, 0, true, false, null, null, true);
            public static string No => LocalizationManager.GetTranslation("Menu/Button/No", true, 0, true, false, null, null, true);
            public static string Ok => LocalizationManager.GetTranslation("Menu/Button/Ok", true, 0, true, false, null, null, true);
            public static string Options => LocalizationManager.GetTranslation("Menu/Button/Options", true, 0, true, false, null, null, true);
            public static string Pause => LocalizationManager.GetTranslation("Menu/Button/Pause", true, 0, true, false, null, null, true);
            public static string Play => LocalizationManager.GetTranslation("Menu/Button/Play", true, 0, true, false, null, null, true);
            public static string Quit => LocalizationManager.GetTranslation("Menu/Button/Quit", true, 0, true, false, null, null, true);
            public static string Resume => LocalizationManager.GetTranslation("Menu/Button/Resume", true, 0, true, false, null, null, true);
            public static string SaveAndQuit => LocalizationManager.GetTranslation("Menu/Button/SaveAndQuit", true, 0, true, false, null, null, true);
            public static string Wishlist => LocalizationManager.GetTranslation("Menu/Button/Wishlist", true, 0, true, false, null, null, true);
            public static string Yes => LocalizationManager.GetTranslation("Menu/Button/Yes", true, 0, true, false, null, null, true);
        }

        /// <summary>
        /// Holds 16 informational texts under "Menu/Info/". It is the only class whose keys include
        /// spaces.
        /// </summary>
        public static class Menu_Info
        {
            public static string AccessibilityDisclaimer => LocalizationManager.GetTranslation("Menu/Info/AccessibilityDisclaimer", true, 0, true, false, null, null, true);
            /// <summary>
            /// The key contains spaces, which an identifier cannot, so the property name uses
            /// underscores in their place: "Can be changed at any time" becomes
            /// Can_be_changed_at_any_time. Underscores in class names stand for slashes, but here
            /// they stand for spaces, so no single rule rebuilds every key from its identifier.
            /// </summary>
            public static string Can_be_changed_at_any_time => LocalizationManager.GetTranslation("Menu/Info/Can be changed at any time", true, 0, true, false, null, null, true);
            public static string DeleteSaveFile => LocalizationManager.GetTranslation("Menu/Info/DeleteSaveFile", true, 0, true, false, null, null, true);
            public static string DisableAchievementWarning => LocalizationManager.GetTranslation("Menu/Info/DisableAchievementWarning", true, 0, true, false, null, null, true);
            public static string GamepadRecommended => LocalizationManager.GetTranslation("Menu/Info/GamepadRecommended", true, 0, true, false, null, null, true);
            public static string Loading => LocalizationManager.GetTranslation("Menu/Info/Loading", true, 0, true, false, null, null, true);
            public static string PreloaderMain => LocalizationManager.GetTranslation("Menu/Info/PreloaderMain", true, 0, true, false, null, null, true);
            public static string PreloaderSlot => LocalizationManager.GetTranslation("Menu/Info/PreloaderSlot", true, 0, true, false, null, null, true);
            public static string ProgressAutoSave => LocalizationManager.GetTranslation("Menu/Info/ProgressAutoSave", true, 0, true, false, null, null, true);
            public static string SaveSlotEmpty => LocalizationManager.GetTranslation("Menu/Info/SaveSlotEmpty", true, 0, true, false, null, null, true);
            /// <summary>
            /// The identifier copies its key's spelling exactly. Menu_Options.ControlMode is a
            /// separate term with key "Menu/Options/ControlMode", and the two share no text through
            /// this class.
            /// </summary>
            public static string SelectControleMode => LocalizationManager.GetTranslation("Menu/Info/SelectControleMode", true, 0, true, false, null, null, true);
            public static string SelectDifficulty => LocalizationManager.GetTranslation("Menu/Info/SelectDifficulty", true, 0, true, false, null, null, true);
            public static string SelectLanguage => LocalizationManager.GetTranslation("Menu/Info/SelectLanguage", true, 0, true, false, null, null, true);
            public static string SelectYourController => LocalizationManager.GetTranslation("Menu/Info/SelectYourController", true, 0, true, false, null, null, true);
            public static string SettingsLocked => LocalizationManager.GetTranslation("Menu/Info/SettingsLocked", true, 0, true, false, null, null, true);
            public static string StartNewGame => LocalizationManager.GetTranslation("Menu/Info/StartNewGame", true, 0, true, false, null, null, true);
        }

        /// <summary>
        /// Holds 39 option labels. Each control mode X is paired with an XDesc, and each difficulty
        /// X has both an XDesc and an XInfo. This pattern lives only in names and keys, so adding a
        /// mode or difficulty means adding every matching term by hand.
        /// </summary>
        public static class Menu_Options
        {
            public static string BorderlessWindow => LocalizationManager.GetTranslation("Menu/Options/BorderlessWindow", true, 0, true, false, null, null, true);
            public static string ControlMode => LocalizationManager.GetTranslation("Menu/Options/ControlMode", true, 0, true, false, null, null, true);
            /// <summary>
            /// ControlModeAimAssist, ControlModeAutoFire and ControlModeManual each have a Desc
            /// term. ControlMode itself has none, so it is only a heading term.
            /// </summary>
            public static string ControlModeAimAssist => LocalizationManager.GetTranslation("Menu/Options/ControlModeAimAssist", true, 0, true, false, null, null, true);
            public static string ControlModeAimAssistDesc => LocalizationManager.GetTranslation("Menu/Options/ControlModeAimAssistDesc", true, 0, true, false, null, null, true);
            public static string ControlModeAutoFire => LocalizationManager.GetTranslation("Menu/Options/ControlModeAutoFire", true, 0, true, false, null, null, true);
            public static string ControlModeAutoFireDesc => LocalizationManager.GetTranslation("Menu/Options/ControlModeAutoFireDesc", true, 0, true, false, null, null, true);
            public static string ControlModeManual => LocalizationManager.GetTranslation("Menu/Options/ControlModeManual", true, 0, true, false, null, null, true);
            public static string ControlModeManualDesc => LocalizationManager.GetTranslation("Menu/Options/ControlModeManualDesc", true, 0, true, false, null, null, true);
            public static string CursorSize => LocalizationManager.GetTranslation("Menu/Options/CursorSize", true, 0, true, false, null, null, true);
            /// <summary>
            /// Each difficulty takes three terms: name, Desc and Info. That makes nine terms for
            /// Explorer, Original and Veteran, and a new difficulty would need three properties and
            /// three entries in the data.
            /// </summary>
            public static string DifficultyExplorer => LocalizationManager.GetTranslation("Menu/Options/DifficultyExplorer", true, 0, true, false, null, null, true);
            public static string DifficultyExplorerDesc => LocalizationManager.GetTranslation("Menu/Options/DifficultyExplorerDesc", true, 0, true, false, null, null, true);
            public static string DifficultyExplorerInfo => LocalizationManager.GetTranslation("Menu/Options/DifficultyExplorerInfo", true, 0, true, false, null, null, true);
            public static string DifficultyOriginal => LocalizationManager.GetTranslation("Menu/Options/DifficultyOriginal", true, 0, true, false, null, null, true);
            public static string DifficultyOriginalDesc => LocalizationManager.GetTranslation("Menu/Options/DifficultyOriginalDesc", true, 0, true, false, null, null, true);
            public static string DifficultyOriginalInfo => LocalizationManager.GetTranslation("Menu/Options/DifficultyOriginalInfo", true, 0, true, false, null, null, true);
            public static string DifficultyVeteran => LocalizationManager.GetTranslation("Menu/Options/DifficultyVeteran", true, 0, true, false, null, null, true);
            public static string DifficultyVeteranDesc => LocalizationManager.GetTranslation("Menu/Options/DifficultyVeteranDesc", true, 0, true, false, null, null, true);
            public static string DifficultyVeteranInfo => LocalizationManager.GetTranslation("Menu/Options/DifficultyVeteranInfo", true, 0, true, false, null, null, true);
            public static string EnemyFlashing => LocalizationManager.GetTranslation("Menu/Options/EnemyFlashing", true, 0, true, false, null, null, true);
            /// <summary>
            /// FPSLimit sorts before Fullscreen because uppercase 'P' precedes lowercase 'u' in
            /// ordinal order.
            /// </summary>
            public static string FPSLimit => LocalizationManager.GetTranslation("Menu/Options/FPSLimit", true, 0, true, false, null, null, true);
            public static string Fullscreen => LocalizationManager.GetTranslation("Menu/Options/Fullscreen", true, 0, true, false, null, null, true);
            public static string GameSpeed => LocalizationManager.GetTranslation("Menu/Options/GameSpeed", true, 0, true, false, null, null, true);
            public static string GamepadRumble => LocalizationManager.GetTranslation("Menu/Options/GamepadRumble", true, 0, true, false, null, null, true);
            public static string HideMapMarker => LocalizationManager.GetTranslation("Menu/Options/HideMapMarker", true, 0, true, false, null, null, true);
            /// <summary>
            /// InfiniteEnergy and Invincibility, like every entry here, return label text only.
            /// This class reads or holds no setting values.
            /// </summary>
            public static string InfiniteEnergy => LocalizationManager.GetTranslation("Menu/Options/InfiniteEnergy", true, 0, true, false, null, null, true);
            public static string Invincibility => LocalizationManager.GetTranslation("Menu/Options/Invincibility", true, 0, true, false, null, null, true);
            public static string KeyboardDisplay => LocalizationManager.GetTranslation("Menu/Options/KeyboardDisplay", true, 0, true, false, null, null, true);
            public static string Languages => LocalizationManager.GetTranslation("Menu/Options/Languages", true, 0, true, false, null, null, true);
            public static string LensDistorsion => LocalizationManager.GetTranslation("Menu/Options/LensDistorsion", true, 0, true, false, null, null, true);
            public static string LockCursor => LocalizationManager.GetTranslation("Menu/Options/LockCursor", true, 0, true, false, null, null, true);
            public static string MainVolume => LocalizationManager.GetTranslation("Menu/Options/MainVolume", true, 0, true, false, null, null, true);
            public static string Music => LocalizationManager.GetTranslation("Menu/Options/Music", true, 0, true, false, null, null, true);
            public static string RemoveOneShotBullet => LocalizationManager.GetTranslation("Menu/Options/RemoveOneShotBullet", true, 0, true, false, null, null, true);
            public static string ResetToDefault => LocalizationManager.GetTranslation("Menu/Options/ResetToDefault", true, 0, true, false, null, null, true);
            public static string ScreenFlash => LocalizationManager.GetTranslation("Menu/Options/ScreenFlash", true, 0, true, false, null, null, true);
            public static string ScreenResolution => LocalizationManager.GetTranslation("Menu/Options/ScreenResolution", true, 0, true, false, null, null, true);
            public static string ScreenShake => LocalizationManager.GetTranslation("Menu/Options/ScreenShake", true, 0, true, false, null, null, true);
            public static string Sounds => LocalizationManager.GetTranslation("Menu/Options/Sounds", true, 0, true, false, null, null, true);
            public static string Vsync => LocalizationManager.GetTranslation("Menu/Options/Vsync", true, 0, true, false, null, null, true);
        }

        /// <summary>
        /// Six group headings under "Menu/OptionsGroup/". This file does not assign any
        /// Menu_Options entry to a group, so the grouping of options under headings is not recorded
        /// here.
        /// </summary>
        public static class Menu_OptionsGroup
        {
            public static string Accessibility => LocalizationManager.GetTranslation("Menu/OptionsGroup/Accessibility", true, 0, true, false, null, null, true);
            public static string Audio => LocalizationManager.GetTranslation("Menu/OptionsGroup/Audio", true, 0, true, false, null, null, true);
            public static string Controls => LocalizationManager.GetTranslation("Menu/OptionsGroup/Controls", true, 0, true, false, null, null, true);
            public static string Difficulty => LocalizationManager.GetTranslation("Menu/OptionsGroup/Difficulty", true, 0, true, false, null, null, true);
            public static string General => LocalizationManager.GetTranslation("Menu/OptionsGroup/General", true, 0, true, false, null, null, true);
            /// <summary>
            /// Graphics is the last property in the file. Like every other, it performs a fresh
            /// GetTranslation call each time it is read.
            /// </summary>
            public static string Graphics => LocalizationManager.GetTranslation("Menu/OptionsGroup/Graphics", true, 0, true, false, null, null, true);
        }
    }
}
