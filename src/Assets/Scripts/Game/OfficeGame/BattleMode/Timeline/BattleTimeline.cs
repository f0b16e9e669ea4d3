/*
 * Runs turns in order: each entity finishes its turn before the next one starts. The passes repeat
 * until the token is cancelled or the list is empty, and cancellation is checked only between full
 * passes.
 */
using System.Collections.Generic;
using System.Threading;
using Code.OfficeGame.BattleMode.Actions;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Code.OfficeGame.BattleMode.Timeline
{
    public class BattleTimeline
    {
        public async UniTaskVoid RunBattleLoopAsync(List<EntityTimelineActor> entities, CancellationToken token)
        {
            while (!token.IsCancellationRequested && entities.Count > 0)
            {
                foreach (EntityTimelineActor entity in entities)
                {
                    Debug.Log("Turn: " + entity.name);
                    await entity.PlayTurn(token);
                }
            }
        }
    }
}
