/*
 * Defines a fixed set of panel-name strings, each equal to its own field name, so callers can name
 * a panel through a field instead of a typed literal.
 */
using UnityEngine;

public class UIPanelNames
{
    /// <summary>
    /// These fields are static readonly rather than const, so other assemblies read each value at
    /// run time instead of copying it in when they compile.
    /// </summary>
    public static readonly string CAT_GARDEN = "CAT_GARDEN";
    public static readonly string CAT_SELECTION = "CAT_SELECTION";
    public static readonly string CONTINUE = "CONTINUE";
    public static readonly string GAMEPLAY = "GAMEPLAY";
    public static readonly string GATCHA_OPEN = "GATCHA_OPEN";
    public static readonly string INTRO_ANIM = "INTRO_ANIM";
    public static readonly string LEADERBOARD = "LEADERBOARD";
    public static readonly string MAIN_MENU = "MAIN_MENU";    
    public static readonly string DAILY_QUEST = "DAILY_QUEST";
    public static readonly string MISSIONS = "MISSIONS";
    public static readonly string MISSIONS_UPDATE = "MISSIONS_UPDATE";
    public static readonly string PAUSED = "PAUSED";
    public static readonly string POWERUP_SELECT = "POWERUP_SELECT";
    public static readonly string RESULTS = "RESULTS";
    public static readonly string SAVE_CONFLICT = "SAVE_CONFLICT";
    public static readonly string MILESTONE_REWARD_PANEL = "MILESTONE_REWARD_PANEL";
    public static readonly string SETTINGS = "SETTINGS";
    public static readonly string STORE = "STORE";
}
