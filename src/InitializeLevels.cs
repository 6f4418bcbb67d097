/*
 * Fills three lists on Game.Instance with fixed game data: five world entries, seven tutorial
 * level entries and sixty-three main level entries. Each entry is built with new, has its fields
 * set, and is added in order, so within each level list LevelID climbs by one from 0 with no gaps.
 * Every level entry has OneStar 10000, a TwoStar above it, and a ThreeStar above its TwoStar. The
 * main list falls into blocks of 21, the NumberOfLevels each world declares, with names switching
 * to Level 2-1 at ID 21 and Level 3-1 at ID 42. Nothing here clears or checks the lists, so a
 * second call appends the same entries again.
 */
namespace StarterGame2D
{
    /// <summary>
    /// Carries no fields or state of its own. Its single method writes all of its data into lists
    /// reached through Game.Instance.
    /// </summary>
    public class InitializeLevels
    {
        /// <summary>
        /// Add order fixes list order: worlds 1 to 5, then tutorial entries with IDs 0 to 6, then
        /// main entries with IDs 0 to 62. An entry's LevelID equals its index only if its list held
        /// nothing before this method ran.
        /// </summary>
        public void InitializeLevelInfo()
        {
            // One variable serves all five worlds. Each block starts with new, so its fields begin
            // at the type's defaults instead of the previous block's values.
            StaticWorldInfo worldInfo;
            worldInfo = new StaticWorldInfo();
            worldInfo.WorldName = "Jungle";
            // WorldNumber starts at 1, unlike LevelID, which starts at 0. It rises by one per
            // block, giving 1 to 5.
            worldInfo.WorldNumber = 1;
            // The prefix holds the world number followed by an underscore, so world 1 gets
            // AFLevel1_ and world 5 gets AFLevel5_.
            worldInfo.WorldLevelText = "AFLevel1_";
            // Every world declares 21 levels. For worlds 1 to 3 this matches the blocks of 21 main
            // entries added below: IDs 0 to 20, 21 to 41 and 42 to 62.
            worldInfo.NumberOfLevels = 21;
            Game.Instance.StaticWorldInfo.Add(worldInfo);

            worldInfo = new StaticWorldInfo();
            worldInfo.WorldName = "Something...";
            // Worlds 2 to 5 set the same four fields, each block raising WorldNumber and the digit
            // in WorldLevelText by one.
            worldInfo.WorldNumber = 2;
            worldInfo.WorldLevelText = "AFLevel2_";
            worldInfo.NumberOfLevels = 21;
            Game.Instance.StaticWorldInfo.Add(worldInfo);

            worldInfo = new StaticWorldInfo();
            // WorldName is the same text on worlds 3, 4 and 5, so WorldNumber is the field that
            // tells these entries apart.
            worldInfo.WorldName = "Yep..";
            worldInfo.WorldNumber = 3;
            worldInfo.WorldLevelText = "AFLevel3_";
            worldInfo.NumberOfLevels = 21;
            Game.Instance.StaticWorldInfo.Add(worldInfo);

            worldInfo = new StaticWorldInfo();
            worldInfo.WorldName = "Yep..";
            worldInfo.WorldNumber = 4;
            worldInfo.WorldLevelText = "AFLevel4_";
            worldInfo.NumberOfLevels = 21;
            Game.Instance.StaticWorldInfo.Add(worldInfo);

            worldInfo = new StaticWorldInfo();
            worldInfo.WorldName = "Yep..";
            worldInfo.WorldNumber = 5;
            worldInfo.WorldLevelText = "AFLevel5_";
            worldInfo.NumberOfLevels = 21;
            // This is the fifth and last world Add, leaving five world entries numbered 1 to 5.
            Game.Instance.StaticWorldInfo.Add(worldInfo);



            // levelInfo is reused the same way, with new before each block. The first seven
            // entries go to StaticTutLevelInfo and the rest to StaticLevelInfo: two separate lists
            // whose IDs both start at 0.
            StaticLevelInfo levelInfo;
            
            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 0;
            levelInfo.LevelName = "Level 1";
            // OneStar is 10000 on every tutorial and main entry here; only TwoStar and ThreeStar
            // vary between entries.
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 20000;
            levelInfo.ThreeStar = 30000;
            // Tutorial entries reuse the names Level 1 to Level 7 that the main list also uses, so
            // an entry's name alone doesn't show which list it belongs to.
            Game.Instance.StaticTutLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 1;
            levelInfo.LevelName = "Level 2";
            levelInfo.OneStar = 10000;
            // From the second tutorial entry on, TwoStar and ThreeStar sit 11000 apart (62000 and
            // 73000 here), against 10000 apart on the first entry (20000 and 30000).
            levelInfo.TwoStar = 62000;
            levelInfo.ThreeStar = 73000;
            Game.Instance.StaticTutLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 2;
            levelInfo.LevelName = "Level 3";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 95000;
            levelInfo.ThreeStar = 106000;
            Game.Instance.StaticTutLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 3;
            levelInfo.LevelName = "Level 4";
            levelInfo.OneStar = 10000;
            // ID 3 holds the highest tutorial values, TwoStar 97000 and ThreeStar 108000, just
            // above ID 2's 95000 and 106000.
            levelInfo.TwoStar = 97000;
            levelInfo.ThreeStar = 108000;
            Game.Instance.StaticTutLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 4;
            levelInfo.LevelName = "Level 5";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 88000;
            levelInfo.ThreeStar = 99000;
            Game.Instance.StaticTutLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 5;
            levelInfo.LevelName = "Level 6";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 96000;
            levelInfo.ThreeStar = 107000;
            Game.Instance.StaticTutLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 6;
            levelInfo.LevelName = "Level 7";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 83000;
            levelInfo.ThreeStar = 94000;
            // ID 6, Level 7, is the last tutorial entry, so StaticTutLevelInfo gets seven entries,
            // IDs 0 to 6.
            Game.Instance.StaticTutLevelInfo.Add(levelInfo);





            // The main list restarts at LevelID 0. Its first entry carries the same values as the
            // first tutorial entry: 10000, 20000 and 30000.
            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 0;
            levelInfo.LevelName = "Level 1";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 20000;
            levelInfo.ThreeStar = 30000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 1;
            levelInfo.LevelName = "Level 2";
            levelInfo.OneStar = 10000;
            // IDs 1 and 2 also keep a 10000 gap (43000 to 53000, then 63000 to 73000). Of the 63
            // main entries, 52 keep an 11000 gap between TwoStar and ThreeStar.
            levelInfo.TwoStar = 43000;
            levelInfo.ThreeStar = 53000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 2;
            levelInfo.LevelName = "Level 3";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 63000;
            levelInfo.ThreeStar = 73000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 3;
            levelInfo.LevelName = "Level 4";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 57000;
            levelInfo.ThreeStar = 68000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 4;
            levelInfo.LevelName = "Level 5";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 79000;
            levelInfo.ThreeStar = 90000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 5;
            levelInfo.LevelName = "Level 6";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 67000;
            // ID 5 is one of the wider gaps, 67000 to 80000, 13000 apart.
            levelInfo.ThreeStar = 80000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 6;
            levelInfo.LevelName = "Level 7";
            levelInfo.OneStar = 10000;
            // ID 6 has the widest gap in the main list: TwoStar 40000 against ThreeStar 82000,
            // 42000 apart.
            levelInfo.TwoStar = 40000;
            levelInfo.ThreeStar = 82000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 7;
            levelInfo.LevelName = "Level 8";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 72000;
            levelInfo.ThreeStar = 83000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 8;
            levelInfo.LevelName = "Level 9";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 62000;
            levelInfo.ThreeStar = 73000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 9;
            levelInfo.LevelName = "Level 10";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 50000;
            // ID 9's gap is 21000 (50000 to 71000), the second widest in the main list.
            levelInfo.ThreeStar = 71000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 10;
            levelInfo.LevelName = "Level 11";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 63000;
            levelInfo.ThreeStar = 74000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 11;
            levelInfo.LevelName = "Level 12";
            levelInfo.OneStar = 10000;
            // At 32000, ID 11 has the lowest main-list TwoStar after ID 0's 20000.
            levelInfo.TwoStar = 32000;
            levelInfo.ThreeStar = 44000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 12;
            levelInfo.LevelName = "Level 13";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 57000;
            levelInfo.ThreeStar = 68000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 13;
            levelInfo.LevelName = "Level 14";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 51000;
            levelInfo.ThreeStar = 62000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 14;
            levelInfo.LevelName = "Level 15";
            levelInfo.OneStar = 10000;
            // ID 14, Level 15, carries 125000 and 140000. That is the highest ThreeStar in either
            // list, with a 15000 gap.
            levelInfo.TwoStar = 125000;
            levelInfo.ThreeStar = 140000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 15;
            levelInfo.LevelName = "Level 16";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 95000;
            levelInfo.ThreeStar = 106000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 16;
            levelInfo.LevelName = "Level 17";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 92000;
            levelInfo.ThreeStar = 103000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 17;
            levelInfo.LevelName = "Level 18";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 82000;
            levelInfo.ThreeStar = 94000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 18;
            levelInfo.LevelName = "Level 19";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 86000;
            levelInfo.ThreeStar = 97000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 19;
            levelInfo.LevelName = "Level 20";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 97000;
            levelInfo.ThreeStar = 108000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            // ID 20, Level 21, closes the first block of 21 main entries, IDs 0 to 20.
            levelInfo.LevelID = 20;
            levelInfo.LevelName = "Level 21";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 104000;
            levelInfo.ThreeStar = 115000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 21;
            // ID 21 starts block two with the name Level 2-1. For a name Level b-n, the ID is (b
            // minus 1) times 21 plus (n minus 1); here that is 1 times 21 plus 0, giving 21.
            levelInfo.LevelName = "Level 2-1";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 67000;
            levelInfo.ThreeStar = 78000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 22;
            levelInfo.LevelName = "Level 2-2";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 70000;
            levelInfo.ThreeStar = 81000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);


            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 23;
            levelInfo.LevelName = "Level 2-3";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 92000;
            levelInfo.ThreeStar = 103000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 24;
            levelInfo.LevelName = "Level 2-4";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 67000;
            levelInfo.ThreeStar = 78000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 25;
            levelInfo.LevelName = "Level 2-5";
            levelInfo.OneStar = 10000;
            // ID 25, Level 2-5, holds block two's highest values, 122000 and 133000.
            levelInfo.TwoStar = 122000;
            levelInfo.ThreeStar = 133000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 26;
            levelInfo.LevelName = "Level 2-6";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 112000;
            levelInfo.ThreeStar = 123000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 27;
            levelInfo.LevelName = "Level 2-7";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 87000;
            levelInfo.ThreeStar = 98000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 28;
            levelInfo.LevelName = "Level 2-8";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 92000;
            levelInfo.ThreeStar = 103000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 29;
            levelInfo.LevelName = "Level 2-9";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 105000;
            levelInfo.ThreeStar = 116000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 30;
            levelInfo.LevelName = "Level 2-10";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 100000;
            levelInfo.ThreeStar = 111000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 31;
            levelInfo.LevelName = "Level 2-11";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 55000;
            levelInfo.ThreeStar = 66000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 32;
            levelInfo.LevelName = "Level 2-12";
            levelInfo.OneStar = 10000;
            // IDs 32 and 33 carry identical values, 88000 and 99000. They stay separate entries,
            // told apart by LevelID and name.
            levelInfo.TwoStar = 88000;
            levelInfo.ThreeStar = 99000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 33;
            levelInfo.LevelName = "Level 2-13";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 88000;
            levelInfo.ThreeStar = 99000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 34;
            levelInfo.LevelName = "Level 2-14";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 93000;
            levelInfo.ThreeStar = 104000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 35;
            levelInfo.LevelName = "Level 2-15";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 91000;
            levelInfo.ThreeStar = 102000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 36;
            levelInfo.LevelName = "Level 2-16";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 92000;
            levelInfo.ThreeStar = 103000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 37;
            levelInfo.LevelName = "Level 2-17";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 101000;
            levelInfo.ThreeStar = 112000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 38;
            levelInfo.LevelName = "Level 2-18";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 51000;
            levelInfo.ThreeStar = 62000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 39;
            levelInfo.LevelName = "Level 2-19";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 74000;
            levelInfo.ThreeStar = 85000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 40;
            levelInfo.LevelName = "Level 2-20";
            levelInfo.OneStar = 10000;
            // ID 40, Level 2-20, has block two's lowest TwoStar, 50000.
            levelInfo.TwoStar = 50000;
            levelInfo.ThreeStar = 61000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            // 1 times 21 plus 20 gives 41 for Level 2-21, the last entry of block two.
            levelInfo.LevelID = 41;
            levelInfo.LevelName = "Level 2-21";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 118000;
            levelInfo.ThreeStar = 129000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 42;
            // 2 times 21 plus 0 gives 42 for Level 3-1, the first entry of block three.
            levelInfo.LevelName = "Level 3-1";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 81000;
            levelInfo.ThreeStar = 92000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 43;
            levelInfo.LevelName = "Level 3-2";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 71000;
            levelInfo.ThreeStar = 82000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 44;
            levelInfo.LevelName = "Level 3-3";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 74000;
            levelInfo.ThreeStar = 85000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 45;
            levelInfo.LevelName = "Level 3-4";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 76000;
            levelInfo.ThreeStar = 87000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 46;
            levelInfo.LevelName = "Level 3-5";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 77000;
            levelInfo.ThreeStar = 88000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 47;
            levelInfo.LevelName = "Level 3-6";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 95000;
            // ID 47 sits 12000 apart (95000 to 107000), one of the few main-list gaps other than
            // 11000.
            levelInfo.ThreeStar = 107000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 48;
            levelInfo.LevelName = "Level 3-7";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 84000;
            levelInfo.ThreeStar = 95000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 49;
            levelInfo.LevelName = "Level 3-8";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 107000;
            // ID 49 sits 13000 apart (107000 to 120000).
            levelInfo.ThreeStar = 120000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 50;
            levelInfo.LevelName = "Level 3-9";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 83000;
            levelInfo.ThreeStar = 94000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 51;
            levelInfo.LevelName = "Level 3-10";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 75000;
            levelInfo.ThreeStar = 86000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 52;
            levelInfo.LevelName = "Level 3-11";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 81000;
            levelInfo.ThreeStar = 92000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 53;
            levelInfo.LevelName = "Level 3-12";
            levelInfo.OneStar = 10000;
            // ID 53, Level 3-12, holds block three's highest values, 110000 and 121000.
            levelInfo.TwoStar = 110000;
            levelInfo.ThreeStar = 121000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 54;
            levelInfo.LevelName = "Level 3-13";
            // IDs 54, 55 and 60 all carry 88000 and 99000. Nothing here compares entries, so
            // repeated values are added as they stand.
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 88000;
            levelInfo.ThreeStar = 99000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 55;
            levelInfo.LevelName = "Level 3-14";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 88000;
            levelInfo.ThreeStar = 99000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 56;
            levelInfo.LevelName = "Level 3-15";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 87000;
            levelInfo.ThreeStar = 98000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 57;
            levelInfo.LevelName = "Level 3-16";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 109000;
            levelInfo.ThreeStar = 120000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 58;
            levelInfo.LevelName = "Level 3-17";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 108000;
            levelInfo.ThreeStar = 119000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 59;
            levelInfo.LevelName = "Level 3-18";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 79000;
            levelInfo.ThreeStar = 90000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 60;
            levelInfo.LevelName = "Level 3-19";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 88000;
            levelInfo.ThreeStar = 99000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            levelInfo.LevelID = 61;
            levelInfo.LevelName = "Level 3-20";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 96000;
            levelInfo.ThreeStar = 107000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);

            levelInfo = new StaticLevelInfo();
            // 2 times 21 plus 20 gives 62 for Level 3-21, the last main entry, leaving
            // StaticLevelInfo with 63 entries, IDs 0 to 62.
            levelInfo.LevelID = 62;
            levelInfo.LevelName = "Level 3-21";
            levelInfo.OneStar = 10000;
            levelInfo.TwoStar = 94000;
            levelInfo.ThreeStar = 105000;
            Game.Instance.StaticLevelInfo.Add(levelInfo);
        }
    }
}
