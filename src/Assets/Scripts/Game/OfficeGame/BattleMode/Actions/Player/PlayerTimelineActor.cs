/*
 * Plays the player's turn by stepping the simulation for turnDuration seconds. Cancelling the
 * token ends it early with OperationCanceledException.
 */
using System.Threading;
using Code.Infrastructure.StateMachine.GameLoopInJob;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Code.OfficeGame.BattleMode.Actions.Player
{
    public class PlayerTimelineActor : EntityTimelineActor
    {
        [SerializeField] private float turnDuration = 1f;

        public override UniTask PlayTurn(CancellationToken token) => GameLoop.Simulate(turnDuration, token);
    }
}
