/*
 * Builds a catalogue of sounds in the constructor. First, every ICharacterClips implementation
 * returned by Mirror.ConstructAllOfInterface registers its clips on this instance. Then each track
 * is registered through the inherited Add. Most track calls pass a name followed by a group
 * string, a numbered entry of that group, a songN id, and tags such as all, map, war, battle,
 * designer, victory or councilmeeting. This class does no registration outside the constructor.
 */
using System.Linq;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.ImageFinder.CharacterClipPacks;

namespace SeltaVel.Core.ImageFinder
{
    /// <summary>
    /// Subclass of ResourcesSounds whose only member is the constructor; every track entry goes
    /// through the base class's Add.
    /// </summary>
    public class ResourcesSoundsFtd : ResourcesSounds
    {
        public ResourcesSoundsFtd()
        {
            //Construct all the clip packs and add audio resources to our character event dictionary
            var allOfInterface = Mirror.ConstructAllOfInterface<ICharacterClips>().ToList();
            // Each pack receives this instance, so packs add their entries through the same object
            // before any track below is added. ToList enumerates the whole sequence, so every pack
            // is constructed before the first pack's Add runs.
            allOfInterface.ForEach(t => t.Add(this));


            // Each DWG call carries the DWG group string, DWG1 to DWG10, song1 to song10 and all.
            Add("DWG-Barataria", "DWG", "DWG1", "song1", "all");
            Add("DWG-DangerousPirate", "DWG", "DWG2", "song2", "all");
            Add("DWG-WarrioroftheSeas", "DWG", "DWG3", "song3", "all");
            // SevenSeas is the only DWG entry that also gets map, a tag shared with three Misc
            // calls below.
            Add("DWG-SevenSeas", "DWG", "DWG4", "song4", "map", "all");
            Add("DWG-QueenAnneRevenge", "DWG", "DWG5", "song5", "all");
            Add("DWG-PirateAdventures", "DWG", "DWG6", "song6", "all");
            Add("DWG-MutinyontheSea", "DWG", "DWG7", "song7", "all");
            // war appears only on this call and on WF-ScenesofDevastation.
            Add("DWG-Kraken", "DWG", "DWG8", "song8", "war", "all");
            Add("DWG-HeavyResponsibility", "DWG", "DWG9", "song9", "all");
            Add("DWG-HeadingToSea", "DWG", "DWG10", "song10", "all");
            // GT uses song1 to song8, the same ids passed by the first eight DWG calls, so each of
            // those ids is passed twice.
            Add("GT-AirMarch", "GT", "GT1", "song1", "all");
            Add("GT-CalltoArms", "GT", "GT2", "song2", "all");
            Add("GT-SeatoAir", "GT", "GT3", "song3",  "all");
            Add("GT-SoldiersFightOn1", "GT", "GT4", "song4", "all");
            Add("GT-SoldiersFightOn2", "GT", "GT5", "song5", "all");
            Add("GT-ThePainAndStruggle", "GT", "GT6", "song6", "all");
            Add("GT-TotheSkies", "GT", "GT7", "song7", "all");
            Add("GT-TribalWarfare", "GT", "GT8", "song8", "all");
            // LH numbering resumes at song9 rather than after the GT ids, so song9 and song10 are
            // passed by both DWG and LH calls.
            Add("LH-Aenon", "LH", "LH1", "song9", "all");
            Add("LH-Andromeda", "LH", "LH2", "song10", "all");
            Add("LH-EverydayDivision", "LH", "LH3", "song11", "all");
            Add("LH-Keel", "LH", "LH4", "song12", "all");
            Add("LH-NoTechnicNeeded", "LH", "LH5", "song13", "all");
            Add("LH-Terminat", "LH", "LH6", "song14", "all");
            Add("LH-TheCards", "LH", "LH7", "song15", "all");
            Add("LH-TotheEdge", "LH", "LH8", "song16", "all");
            Add("LH-VideoGaming", "LH", "LH9", "song17", "all");
            // Misc calls have no shared group string. The second argument is Misc1 to Misc15, the
            // third is a capitalised SongN, and each call adds Building and designer after it.
            Add("Misc-AbovetheHorizon", "Misc1", "Song18", "Building", "designer", "all");
            Add("Misc-ANewWorld", "Misc2", "Song19", "Building", "map", "designer", "all");
            Add("Misc-OceanJourney", "Misc3", "Song20", "Building", "map", "designer", "all");
            Add("Misc-OceanView", "Misc4", "Song21", "Building", "designer", "all");
            Add("Misc-PolarLights", "Misc5", "Song22", "Building", "map", "designer", "all");
            Add("Misc-RedPillBluePill", "Misc6", "Song23", "Building", "designer", "all");
            Add("Misc-SteadyProgression", "Misc7", "Song24", "Building", "designer", "all");
            // From here the Misc ids jump to Song89 through Song96.
            Add("Misc-DeepStory", "Misc8", "Song89", "Building", "designer", "all");
            Add("Misc-ShimmeringSkies", "Misc9", "Song90", "Building", "designer", "all");
            Add("Misc-NaturalResponse", "Misc10", "Song91", "Building", "designer", "all");
            Add("Misc-ExpectedDesolation", "Misc11", "Song92", "Building", "designer", "all");
            Add("Misc-Aftershock", "Misc12", "Song93", "Building", "designer", "all");
            Add("Misc-Arrival", "Misc13", "Song94", "Building", "designer", "all");
            // Only call with councilmeeting, which is placed after all rather than before it.
            Add("Misc-DangerousSituation", "Misc14", "Song95", "Building", "designer", "all", "councilmeeting");
            Add("Misc-RawDanger", "Misc15", "Song96", "Building", "designer", "all");
            // OW ids run from song25 to song33, then OW10 takes song87.
            Add("OW-AHeroReturns", "OW", "OW1", "song25", "all");
            Add("OW-AncientWarriors", "OW", "OW2", "song26", "all");
            Add("OW-BeOnWatch", "OW", "OW3", "song27", "all");
            Add("OW-CelticCombat", "OW", "OW4", "song28", "all");
            Add("OW-DeadSet", "OW", "OW5", "song29", "all");
            Add("OW-PreparingforBattle", "OW", "OW6", "song30", "all");
            Add("OW-TheEmperorArrival", "OW", "OW7", "song31", "all");
            Add("OW-TheGreatestShogun", "OW", "OW8", "song32", "all");
            Add("OW-Wreckage", "OW", "OW9", "song33", "all");
            Add("OW-Special_Agent", "OW", "OW10", "song87", "all");
            // SD, SS, TG and WF continue the lowercase sequence from song34 to song69, apart from
            // TG9, which uses song88.
            Add("SD-DarkSpirals", "SD", "SD1", "song34", "all");
            Add("SD-Fahrenheit", "SD", "SD2", "song35", "all");
            Add("SD-GrandSteel", "SD", "SD3", "song36", "all");
            Add("SD-NewBreed", "SD", "SD4", "song37", "all");
            Add("SD-OutofMyWay", "SD", "SD5", "song38", "all");
            Add("SD-RiseandFury", "SD", "SD6", "song39", "all");
            Add("SD-Subspace", "SD", "SD7", "song40", "all");
            Add("SD-TheHaunted", "SD", "SD8", "song41", "all");
            Add("SD-ThroughitsEyes", "SD", "SD9", "song42", "all");
            Add("SS-ArmedPatrol", "SS", "SS1", "song43", "all");
            Add("SS-CombatStrike", "SS", "SS2", "song44", "all");
            Add("SS-CovertCombat", "SS", "SS3", "song45", "all");
            Add("SS-DarkHero", "SS", "SS4", "song46", "all");
            Add("SS-DarkPowers", "SS", "SS5", "song47", "all");
            Add("SS-HighPower", "SS", "SS6", "song48", "all");
            Add("SS-Offensive", "SS", "SS7", "song49", "all");
            Add("SS-Resistance", "SS", "SS8", "song50", "all");
            Add("TG-BreakingCover", "TG", "TG1", "song51", "all");
            Add("TG-DeadlyMission", "TG", "TG2", "song52", "all");
            Add("TG-EyeMovement", "TG", "TG3", "song53", "all");
            Add("TG-HardWired", "TG", "TG4", "song54", "all");
            Add("TG-Infrared", "TG", "TG5", "song55", "all");
            Add("TG-IntruderAlert", "TG", "TG6", "song56", "all");
            Add("TG-MonstersintheCity", "TG", "TG7", "song57", "all");
            Add("TG-PoundAround", "TG", "TG8", "song58", "all");
            Add("TG-ChasmInTime", "TG", "TG9", "song88", "all");
            Add("WF-Abraxas", "WF", "WF1", "song59", "all");
            Add("WF-AbyssMoan", "WF", "WF2", "song60", "all");
            Add("WF-BlackHoleCeremony", "WF", "WF3", "song61", "all");
            Add("WF-DarkCreatures", "WF", "WF4", "song62", "all");
            Add("WF-RollingFog", "WF", "WF5", "song63", "all");
            Add("WF-SacrificeforTriglav", "WF", "WF6", "song64", "all");
            Add("WF-ScenesofDevastation", "WF", "WF7", "song65", "war", "all");
            Add("WF-SkullTomahawk", "WF", "WF8", "song66", "all");
            Add("WF-SpanishInquisition", "WF", "WF9", "song67", "all");
            Add("WF-TheBeastAwakens", "WF", "WF10", "song68", "all");
            Add("WF-TrophyHead", "WF", "WF11", "song69", "all");
            // Classic entries use song70 onward, and Action-Drums is the only call tagged victory.
            Add("Action-Drums", "Classic", "Classic1", "song70", "victory", "all");
            // In Classic2, Classic4, Classic5 and Classic6, Building and designer come before the
            // songN id, whereas the Misc calls put them after their SongN id.
            Add("Calm Before the Storm", "Classic", "Classic2", "Building", "designer", "song71", "all");
            Add("John_Doe_Water_Theme", "Classic", "Classic3", "song72", "all");
            Add("Jane Roe - Hold my Hand", "Classic", "Classic4", "Building", "designer", "song73", "all");
            Add("Jane Roe - Strings", "Classic", "Classic5", "Building", "designer", "song74", "all");
            Add("Sample Band & Alex Poe - Clouds", "Classic", "Classic6", "Building", "designer", "song75", "all");
            // Gen calls put battle before the songN id and use song77 to song82.
            Add("DarkDeeds", "Gen", "Gen1", "battle", "song77", "all");
            Add("ChasingChaos", "Gen", "Gen2", "battle", "song78", "all");
            Add("HacktheMainframe", "Gen", "Gen3", "battle", "song79", "all");
            Add("ImminentAssault", "Gen", "Gen4", "battle", "song80", "all");
            Add("Battlefront", "Gen", "Gen5", "battle", "song81", "all");
            Add("TankWar", "Gen", "Gen6", "battle", "song82", "all");

            // The menu group takes song83 to song86.
            Add("Cyber_Hero", "menu", "menu1", "song83", "all");
            Add("Voyager", "menu", "menu2", "song84", "all");
            Add("Never_Stop", "menu", "menu3", "song85", "all");
            Add("Systems_Check", "menu", "menu4", "song86", "all");
        }
    }
}
