/*
 * Turns the current league's stored skill values into gameplay multipliers. Each ratio property
 * reads finalSkill, which uses a default-constructed skill when no league data is loaded, and
 * otherwise blends the stored skill with shoe buffs through getFinalSkill. Nothing is cached, so
 * every property read recomputes the blend from the current data and buffs.
 */
using UnityEngine;

class SKillDataUtil
{
    static PlayerSkillVO emptySKill = new PlayerSkillVO();

    static PlayerSkillVO finalSkill
    {
        get
        {
            LeagueStatusVO data = CookieForLeague.currentLeagueData;
            if (data == null)
            {
                return emptySKill;
            }
            return getFinalSkill(data.skill);
        }
    }

    public static float powerRatio
    {
        get
        {
            // Maps a final power of 0..100 onto 0.87..1.0. For example, power 50 gives 0.87 + 0.5
            // * 0.13 = 0.935. Multiplying by 1f first keeps the division in floating point.
            return (0.87f + finalSkill.power * 1f / 100 * 0.13f);
        }
    }

    public static float spinRatio
    {
        get
        {
            // Maps spin 0..100 onto 0.65..1.0, so spin 40 gives 0.65 + 0.4 * 0.35 = 0.79.
            return (0.65f + finalSkill.spin * 1f / 100 * 0.35f);
        }
    }

    public static float dropRatio
    {
        get
        {
            // Maps drop 0..100 onto 0.3..1.0.
            float r = (0.3f + finalSkill.drop * 1f / 100 * 0.7f);

            return r;
        }
    }

    public static float vollyRatio
    {
        get
        {
            // Volly and dribble have no base offset: 0..100 maps straight onto 0..1.
            return finalSkill.volly * 1f / 100;
        }
    }

    public static float dribbleRatio
    {
        get
        {
            return finalSkill.dribble * 1f / 100;
        }
    }

    static PlayerSkillVO getFinalSkill(PlayerSkillVO p2)
    {
        // The stored skill keeps 67% of its value, and each buffed stat gets the remaining share
        // as a flat bonus of RoundToInt(0.33 * 100) = 33. With a buff, power 80 becomes 33 +
        // RoundToInt(53.6) = 87; without a buff it becomes 54.
        float extC = 0.67f;

        PlayerSkillVO temp = new PlayerSkillVO();
        if (ShoesBuff.power)
        {
            temp.power = Mathf.RoundToInt((1 - extC) * 100);
        }
        if (ShoesBuff.spin)
        {
            temp.spin = Mathf.RoundToInt((1 - extC) * 100);
        }
        if (ShoesBuff.dribble)
        {
            temp.dribble = Mathf.RoundToInt((1 - extC) * 100);
        }
        if (ShoesBuff.drop)
        {
            temp.drop = Mathf.RoundToInt((1 - extC) * 100);
        }
        if (ShoesBuff.volly)
        {
            temp.volly = Mathf.RoundToInt((1 - extC) * 100);
        }

        PlayerSkillVO result = new PlayerSkillVO();
        result.power = temp.power + Mathf.RoundToInt(p2.power * extC);
        result.spin = temp.spin + Mathf.RoundToInt(p2.spin * extC);
        result.drop = temp.drop + Mathf.RoundToInt(p2.drop * extC);
        result.volly = temp.volly + Mathf.RoundToInt(p2.volly * extC);
        result.dribble = temp.dribble + Mathf.RoundToInt(p2.dribble * extC);

        // Only an upper cap is applied. A buffed stat of 100 already sums to 33 + 67 = 100, so the
        // cap only changes stored values above 100.
        if (result.power > 100)
        {
            result.power = 100;
        }
        if (result.spin > 100)
        {
            result.spin = 100;
        }
        if (result.drop > 100)
        {
            result.drop = 100;
        }
        if (result.volly > 100)
        {
            result.volly = 100;
        }
        if (result.dribble > 100)
        {
            result.dribble = 100;
        }
        return result;
    }


}
