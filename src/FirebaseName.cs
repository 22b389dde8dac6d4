/*
 * Holds string constants that name a category per game mode (normal, endless, boss) and the
 * parameter names listed under each.
 */
using UnityEngine;

public class FirebaseName : MonoBehaviour
{
  public const string CataloryNormal = "Normal";//普通模式
  public const string ParaFinish = "Finish";//完成普通模式
  public const string ParaReplay = "Replay";
  public const string ParaLose = "Lose";

  public const string CataloryEndless = "Endless";//無盡模式
  public const string EndlessWave = "EndlessWave";//無盡模式抵達的波數

  public const string CataloryBoss = "Boss";//BOSS模式
}
