using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns the waves of the current stage from LevelConfig. Mob prefabs sit in mobPool at the index
/// of their prefab key; every spawned mob is Init'ed and registered with BattleController, and comes
/// back here through ReturnCreatureToPool.
/// </summary>
public class MobWaveGenerator : MonoBehaviour
{
    public MobSpawns spawns;
    public MobPool mobPool;
    public HPBarPrefabs hpBarPrefabs;
    /// <summary>
    /// Gap between two mobs of one batch; a batch lines up outward from its spawn point, so later
    /// mobs walk in later.
    /// </summary>
    public float mobInterval = 1.5f;
    /// <summary>
    /// Speed at which a summoned mob pops out of its summoner.
    /// </summary>
    public float popOutSpeed = 6;

    private int _currentWave;
    private int _nextMobId;
    private bool _loaded;

    public static MobWaveGenerator Instance
    {
        get { return MTUnity.SingleObject.Get<MobWaveGenerator>(); }
    }

    /// <summary>
    /// Waves spawned so far in the current stage, which is the number of the last one.
    /// </summary>
    public int CurrentWave
    {
        get { return _currentWave; }
    }

    /// <summary>
    /// Back to the first wave of the current stage.
    /// </summary>
    public void Reset()
    {
        _currentWave = 0;
    }

    public int GetNextMobId()
    {
        return ++_nextMobId;
    }

    /// <summary>
    /// Spawns the next wave of the current stage; false when the stage has no wave left.
    /// </summary>
    public bool GenerateNextWaveMobs()
    {
        LevelController level = LevelController.Instance;
        StageInfo stage = Config.Get<LevelConfig>().GetStage(level.CurrentLevel, level.CurrentStage);
        if (stage == null || _currentWave >= stage.waves.Count)
        {
            return false;
        }
        SpawnWave(stage.waves[_currentWave]);
        _currentWave++;
        return true;
    }

    /// <summary>
    /// Spawns one configured wave (numbers start at 1) without moving the current wave, as
    /// SummonMobs does.
    /// </summary>
    public void SpawnMobWave(int level, int stage, int wave)
    {
        StageInfo info = Config.Get<LevelConfig>().GetStage(level, stage);
        if (info == null || wave < 1 || wave > info.waves.Count)
        {
            Debug.LogWarning("No wave to spawn: " + level + "-" + stage + "-" + wave);
            return;
        }
        SpawnWave(info.waves[wave - 1]);
    }

    void SpawnWave(WaveInfo wave)
    {
        SpawnSide(wave.Left, spawns.leftGenePoints, -1);
        SpawnSide(wave.Right, spawns.rightGenePoints, 1);
    }

    void SpawnSide(List<MobGenerateInfo> infos, GameObject[] points, float outward)
    {
        for (int i = 0; i < infos.Count; i++)
        {
            MobGenerateInfo info = infos[i];
            GameObject point = points[Mathf.Clamp(info.genePosIndex, 0, points.Length - 1)];
            float size = info.size != null ? info.size.randomValue : 1;
            SpawnMobBatch(info.prefabKey, point.transform.position, outward, size, info.num, info.info, info.intervalIndex, false);
        }
    }

    /// <summary>
    /// Spawns num mobs of one prefab key at position, scaled by size. The batch lines up along
    /// outward (-1 left, 1 right, 0 all at the point), its first mob intervalIndex gaps away from
    /// the point; popOut throws each mob up and sideways, as a summoner's mobs come out.
    /// </summary>
    public void SpawnMobBatch(int prefabKey, Vector2 position, float outward, float size, int num, MobBasicInfo info, float intervalIndex, bool popOut)
    {
        if (prefabKey < 0 || prefabKey >= mobPool.prefabs.Length)
        {
            Debug.LogWarning("No mob prefab for key " + prefabKey);
            return;
        }
        if (!_loaded)
        {
            PreloadMobs();
        }

        BattleController battle = BattleController.instance;
        for (int i = 0; i < num; i++)
        {
            GameObject mobObj = mobPool.GetObjectForIndex(prefabKey, false);
            float x = position.x + outward * (intervalIndex + i) * mobInterval;
            mobObj.transform.position = new Vector3(x, position.y, Z.Mob);
            mobObj.transform.localScale = Vector3.one * (size > 0 ? size : 1);

            int id = GetNextMobId();
            Creature creature = mobObj.GetComponent<Creature>();
            creature.Init(id, prefabKey, battle.tower.gameObject, info);
            battle.RegisterMob(id, mobObj);

            if (popOut)
            {
                Rigidbody2D body = mobObj.GetComponent<Rigidbody2D>();
                Vector2 dir = new Vector2(Random.Range(-1f, 1f), 1).normalized;
                body.AddForce(dir * popOutSpeed * body.mass, ForceMode2D.Impulse);
            }
        }
    }

    /// <summary>
    /// Fills the pool for the current level: for each prefab key, as many mobs as its largest wave
    /// holds. More are made on demand.
    /// </summary>
    public void PreloadMobs()
    {
        if (_loaded)
        {
            UnloadMobs();
        }

        int[] counts = new int[mobPool.prefabs.Length];
        LevelController level = LevelController.Instance;
        LevelConfig config = Config.Get<LevelConfig>();
        StageInfo stage;
        for (int s = 1; (stage = config.GetStage(level.CurrentLevel, s)) != null; s++)
        {
            for (int w = 0; w < stage.waves.Count; w++)
            {
                int[] waveCounts = new int[counts.Length];
                CountMobs(stage.waves[w].Left, waveCounts);
                CountMobs(stage.waves[w].Right, waveCounts);
                for (int k = 0; k < counts.Length; k++)
                {
                    counts[k] = Mathf.Max(counts[k], waveCounts[k]);
                }
            }
        }

        mobPool.Preload(counts);
        _loaded = true;
    }

    void CountMobs(List<MobGenerateInfo> infos, int[] counts)
    {
        for (int i = 0; i < infos.Count; i++)
        {
            int key = infos[i].prefabKey;
            if (key >= 0 && key < counts.Length)
            {
                counts[key] += infos[i].num;
            }
        }
    }

    /// <summary>
    /// Destroys the pooled mobs; mobs still out in the battle stay until BattleController clears
    /// them.
    /// </summary>
    public void UnloadMobs()
    {
        if (_loaded)
        {
            mobPool.UnLoad();
            _loaded = false;
        }
    }

    /// <summary>
    /// A pooled mob goes back to its pool; a mob made outside it, such as the tutorial's, is
    /// destroyed.
    /// </summary>
    public void ReturnCreatureToPool(Creature creature)
    {
        if (_loaded && creature.PoolIndex >= 0)
        {
            mobPool.PoolObject(creature.PoolIndex, creature.gameObject);
        }
        else
        {
            Destroy(creature.gameObject);
        }
    }
}
