/*
 * Picks a monster sound effect from a stage and block in a repeatable way, so the same block in
 * the same stage always gets the same sound. It reseeds Unity's global random generator and maps
 * one random value to an index in one of two fixed tables.
 */
using UnityEngine;

public class MonsterSEResolver
{
    private static SoundPlayer.AudioType[] monsterSE =
    {
        SoundPlayer.AudioType.SEMonster1,
        SoundPlayer.AudioType.SEMonster2,
        SoundPlayer.AudioType.SEMonster3,
        SoundPlayer.AudioType.SEMonster4,
        SoundPlayer.AudioType.SEMonster5,
        SoundPlayer.AudioType.SEMonster6,
        SoundPlayer.AudioType.SEMonster7,
        SoundPlayer.AudioType.SEMonster8,
        SoundPlayer.AudioType.SEMonster9,
        SoundPlayer.AudioType.SEMonster10,
        SoundPlayer.AudioType.SEMonster11,
        SoundPlayer.AudioType.SEMonster12,
        SoundPlayer.AudioType.SEMonster13
    };

    private static SoundPlayer.AudioType[] lastMonsterSE =
    {
        SoundPlayer.AudioType.SELaugh1,
        SoundPlayer.AudioType.SELaugh2,
        SoundPlayer.AudioType.SELaugh3,
        SoundPlayer.AudioType.SELaugh4,
        SoundPlayer.AudioType.SELaugh5,
        SoundPlayer.AudioType.SELaugh6,
        SoundPlayer.AudioType.SELaugh7
    };

    public static SoundPlayer.AudioType resolve(BlockData data, int stageNo)
    {
        // Seed is stageNo * 1000 + blockNo, so stage 3, block 12 gives 3012. The global generator
        // is reseeded, which also affects any later Random use.
        Random.seed = stageNo * 1000 + data.blockNo;
        // Random.value is scaled by the 13 table entries and floored, so 0.5 picks index 6.
        int monsterId = (int)Mathf.Floor(Random.value * monsterSE.Length);
        return monsterSE[monsterId];
    }

    public static SoundPlayer.AudioType resolveLast(BlockData data, int stageNo)
    {
        // Seeded by stage alone, so every call for the same stage returns the same one of the
        // seven laughs.
        Random.seed = stageNo;
        int monsterId = (int)Mathf.Floor(Random.value * lastMonsterSE.Length);
        return lastMonsterSE[monsterId];
    }
}
