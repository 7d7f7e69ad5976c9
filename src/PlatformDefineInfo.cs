/*
 * Build constants: the game version and the Flurry and Chartboost keys that GRFlurry and AdManager
 * read.
 */
using UnityEngine;

public class PlatformDefineInfo{

    public const string GAME_VERSION = "1.0.1";

    public const string TELRINEX_FLURRY = "YOUR_FLURRY_API_KEY";

    public const string TELRINEX_CHARTBOOST = "YOUR_CHARTBOOST_APP_ID";
    public const string TELRINEX_CHARTBOOST_SIG = "YOUR_CHARTBOOST_APP_SIGNATURE";
}
