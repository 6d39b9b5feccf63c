/*
 * Groups the achievement identifiers as string constants, one per achievement, so callers refer to
 * them by name instead of repeating the literals. The class holds no state or methods. Because
 * these are const fields, each value is inlined into the calling code at compile time, so changing
 * one needs a rebuild of every assembly that uses it.
 */
using UnityEngine;

public class AchievementIDS
{
    public const string achievement_first_contract = "CgkI7J_S1c4DEAIQAQ";
    public const string achievement_hat_trick = "CgkI7J_S1c4DEAIQAg";
    public const string achievement_first_goal = "CgkI7J_S1c4DEAIQBQ";
    public const string achievement_first_assist = "CgkI7J_S1c4DEAIQBg";
    public const string achievement_freekick_master = "CgkI7J_S1c4DEAIQBw";
    public const string achievement_top_club = "CgkI7J_S1c4DEAIQCA";  
    public const string achievement_top_scorer_10_times = "CgkI7J_S1c4DEAIQCQ";
    public const string achievement_key_man = "CgkI7J_S1c4DEAIQCg";
    public const string achievement_loyalty = "CgkI7J_S1c4DEAIQCw";
    public const string achievement_1000_goals = "CgkI7J_S1c4DEAIQDA";
    public const string achievement_20_seasons = "CgkI7J_S1c4DEAIQDQ";
    public const string achievement_champions_10_times = "CgkI7J_S1c4DEAIQDg";
    public const string achievement_500_assists = "CgkI7J_S1c4DEAIQDw";
    public const string achievement_unstopable = "CgkI7J_S1c4DEAIQEA";
    public const string achievement_own_goal = "CgkI7J_S1c4DEAIQEQ";
    public const string achievement_nice_boots = "CgkI7J_S1c4DEAIQEg";
    public const string achievement_10_star_man = "CgkI7J_S1c4DEAIQEw";
    public const string achievement_local_hero = "CgkI7J_S1c4DEAIQFA";
    public const string achievement_retirement = "CgkI7J_S1c4DEAIQFQ";
    public const string achievement_pass_master = "CgkI7J_S1c4DEAIQFg"; 
    public const string achievement_golden_ball = "CgkI7J_S1c4DEAIQGg";
    public const string achievement_champion_cup = "CgkI7J_S1c4DEAIQGA"; 
    public const string achievement_union_cup = "CgkI7J_S1c4DEAIQGw";
    public const string achievement_world_champion = "CgkI7J_S1c4DEAIQGQ";
    public const string achievement_euro_champion = "CgkI7J_S1c4DEAIQHA";
    public const string achievement_asia_champion = "CgkI7J_S1c4DEAIQHQ";
    public const string achievement_copa_america = "CgkI7J_S1c4DEAIQHg";
    public const string achievement_lib_cup = "CgkI7J_S1c4DEAIQIA";
    
}
