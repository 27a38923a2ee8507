/*
 * Saves the game, then sends the ranking score with no callback.
 */
using UnityEngine;

public class ShopSendScore : SSSendScore
{
    protected override void SendScore(long score)
    {
        //ランキングの失敗はゲームプレイに影響させない
        GameManager.Instance.Save();
        RankingManager.SendScore(score , null);
    }
}
