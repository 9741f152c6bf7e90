/*
 * Loads every JSON config from Resources once, in the constructor, into public lists and
 * dictionaries other code reads directly. Most files store parallel column arrays, one entry per
 * row, which the loaders zip into one config object per row. Skill rows sharing a name are folded
 * into a single multi-level SkillConfig. Level rows are grouped by stage, and GetLevelConfig wraps
 * levels past the end back into a repeating tail that starts at the first type-10 stage. The
 * LitJson importers are registered first so that every later ToObject call converts numbers the
 * same way.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class ConfigManager
{
    public GameConfig gameConfig;
    public SpinConfig spinConfig;
    public AudioJson audioConfig;
    public List<LevelConfig> levelConfigs = new List<LevelConfig>();
    public List<WeaponConfig> weaponConfigs = new List<WeaponConfig>();
    public List<WeaponCatalogConfig> weaponCatalogConfigs = new List<WeaponCatalogConfig>();
    public Dictionary<int, SkillConfig> skillConfigs = new Dictionary<int, SkillConfig>();
    public Dictionary<int, SignConfig> signConfigs = new Dictionary<int, SignConfig>();
    
    private LevelJson levelJson;

    /// <summary>
    /// Zero-based stage where the repeating tail begins; it stays 0 when no type-10 row is found,
    /// so past the end all stages repeat.
    /// </summary>
    private int level_repeat_from;

    public ConfigManager()
    {
        // Must run before any Load call, because the importers affect how ToObject fills float and
        // int fields.
        InitLitJson();

        LoadWeaponList();
        LoadWeaponCatalog();
        LoadSkillList();
        LoadSignConfig();

        LoadLevelConfig();
        LoadGameConfig();
        LoadSpinConfig();
        LoadAudioConfig();
    }

    private void InitLitJson()
    {
        //json解析时将float解析为int
        JsonMapper.RegisterImporter<double, float>(value => (float)value);
        // The float-to-int cast truncates, so 2.7 becomes 2; floats are exported back to JSON as
        // doubles.
        JsonMapper.RegisterImporter<float, int>(value => (int)value);
        JsonMapper.RegisterExporter<float>((value, writer) => writer.Write(Convert.ToDouble(value)));
    }

    private void LoadWeaponList()
    {
        string json = Resources.Load<TextAsset>("Config/weapon_list").text;
        WeaponListJson config = JsonMapper.ToObject<WeaponListJson>(json);
        // The id column sets the row count; every other column must have at least that many
        // entries.
        for(int i = 0; i < config.id.Length; i++)
        {
            WeaponConfig node = new WeaponConfig();
            node.id = config.id[i];
            node.type = config.type[i];
            node.prefab = config.prefab[i];
            node.audio = config.audio[i];
            node.levelunlock = config.levelunlock[i];
            weaponConfigs.Add(node);
        }
    }

    private void LoadWeaponCatalog()
    {
        string json = Resources.Load<TextAsset>("Config/weapon_catalog").text;
        WeaponCatalogJson config = JsonMapper.ToObject<WeaponCatalogJson>(json);
        for (int i = 0; i < config.id.Length; i++)
        {
            WeaponCatalogConfig node = new WeaponCatalogConfig();
            node.id = config.id[i];
            node.type = config.type[i];
            node.price = config.price[i];
            node.desc = config.desc[i];
            node.order = config.order[i];
            weaponCatalogConfigs.Add(node);
        }
    }

    private void LoadSkillList()
    {
        string json = Resources.Load<TextAsset>("Config/skill_list").text;
        SkillJson config = JsonMapper.ToObject<SkillJson>(json);

        // Rows with the same name must be contiguous, because the second pass takes each run by
        // its count from the run's first row.
        Dictionary<string, int> rowCountByName = new Dictionary<string, int>();
        for (int i = 0; i < config.name.Length; i++)
        {
            if (rowCountByName.ContainsKey(config.name[i]))
            {
                rowCountByName[config.name[i]]++;
            }
            else
            {
                rowCountByName.Add(config.name[i], 1);
            }
        }

        int index = 0;
        while (index < config.name.Length)
        {
            SkillConfig node = new SkillConfig();
            // With names [A, A, B], A counts 2: rows 0 and 1 become one node, the scalar fields
            // keep row 1's values, and each param list gains one entry per level; index then moves
            // to 2 for B.
            for (int j = 0; j < rowCountByName[config.name[index]]; j++)
            {
                node.id = config.ID[index + j];
                node.name = config.name[index + j];
                // The image field is filled from the name column.
                node.image = config.name[index + j];
                node.desc = config.desc[index + j];
                node.luckyWeight = config.weight[index + j];

                node.param1.Add(config.value1[index + j]);
                node.param2.Add(config.value2[index + j]);
                node.param3.Add(config.value3[index + j]);

                node.levelDesc.Add(config.leveldesc[index + j]);
            }
            index += rowCountByName[config.name[index]];
            // Dictionary.Add throws if two runs end with the same id.
            skillConfigs.Add(node.id, node);
        }
    }

    /// <summary>
    /// Linear scan; returns -1 when no skill has that name.
    /// </summary>
    public int GetSkillIndex(string name)
    {
        foreach (KeyValuePair<int, SkillConfig> kvp in skillConfigs)
        {
            if (kvp.Value.name == name)
                return kvp.Key;
        }
        return -1;
    }

    private void LoadSignConfig()
    {
        string json = Resources.Load<TextAsset>("Config/sign_list").text;
        SignJson config = JsonMapper.ToObject<SignJson>(json);
        for (int i = 0; i < config.date.Length; i++)
        {
            SignConfig node = new SignConfig();
            node.date = config.date[i];
            node.type = config.type[i];
            node.quantity = config.quantity[i];
            // The date column is the key, so a repeated date makes Add throw.
            signConfigs.Add(node.date, node);
        }
    }

    public void LoadLevelConfig()
    {
        string json = Resources.Load<TextAsset>("Config/level_list").text;
        LevelJson config = JsonMapper.ToObject<LevelJson>(json);
        //根据最后一个关卡的级数创建LevelConfig类
        int stageCount = config.stage[config.stage.Length - 1];
        for (int i = 0; i < stageCount; i++)
        {
            // Appends without clearing, so a second call to this public method adds a duplicate
            // set of stages.
            levelConfigs.Add(new LevelConfig());
            levelConfigs[levelConfigs.Count - 1].stage = i;
        }
        for (int i = 0; i < config.id.Length; i++)
        {
            // Stage numbers in the file start at 1.
            int stage = config.stage[i] - 1;
            levelConfigs[stage].pieces.Add(config.piece[i]);
            levelConfigs[stage].type.Add(config.type[i]);
            levelConfigs[stage].pieceid.Add(config.id[i]);
            levelConfigs[stage].targets.Add(config.target[i]);
            levelConfigs[stage].knifes.Add(config.knife[i]);
            levelConfigs[stage].backgrounds.Add(config.background[i]);
            // The check passes again on every type-10 row while the value is still 0, so a type-10
            // row at stage 0 leaves it open for a later type-10 row.
            if (level_repeat_from == 0 && config.type[i] == 10)
            {
                level_repeat_from = stage;
            }
        }
    }

    public LevelConfig GetLevelConfig(int level)
    {
        LevelConfig levelConfig;
        if (level > levelConfigs.Count - 1)
        {
            // With 10 stages repeating from 4, level 10 maps to 4, level 15 to 4 + 5 = 9, and
            // level 16 wraps back to 4.
            int repeatIndex = level_repeat_from + (level - levelConfigs.Count) % (levelConfigs.Count - level_repeat_from);
            levelConfig = levelConfigs[repeatIndex];
        }
        else
        {
            levelConfig = levelConfigs[level];
        }
        return levelConfig;
    }

    private void LoadGameConfig()
    {
        string json = Resources.Load<TextAsset>("Config/game_config").text;
        // These three files map straight onto their classes, with no column zipping.
        gameConfig = JsonMapper.ToObject<GameConfig>(json);
    }

    private void LoadSpinConfig()
    {
        string json = Resources.Load<TextAsset>("Config/spin_config").text;
        spinConfig = JsonMapper.ToObject<SpinConfig>(json);
    }

    private void LoadAudioConfig()
    {
        string json = Resources.Load<TextAsset>("Config/audio_config").text;
        audioConfig = JsonMapper.ToObject<AudioJson>(json);
    }
}
