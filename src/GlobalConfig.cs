/*
 * Holds shared constants, including the stage cap that StageModel enforces.
 */
using UnityEngine;

public class GlobalConfig {

    public const int MAX_STAGE = 50;
    public const string API_KEY = "YOUR_API_KEY";
}
