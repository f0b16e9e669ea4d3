/*
 * Steps physics by hand over a span of game time, one fixed step per frame. Unity physics is
 * stepped only in Script mode, and the kinematic character system only when its auto simulation is
 * off.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using KinematicCharacterController;
using UnityEngine;

namespace Code.Infrastructure.StateMachine.GameLoopInJob
{
    public static class GameLoop
    {
        public static async UniTask Simulate(float duration, CancellationToken token)
        {
            // With duration 1 and a 0.02 step, this runs about 50 frames; a duration of zero or
            // less returns at once.
            for (float time = 0f; time < duration; time += Time.fixedDeltaTime)
            {
                // Checked before each step, so cancelling ends the loop with
                // OperationCanceledException.
                token.ThrowIfCancellationRequested();
                if (Physics.simulationMode == SimulationMode.Script)
                    Physics.Simulate(Time.fixedDeltaTime);
                if (!KinematicCharacterSystem.Settings.AutoSimulation)
                    KinematicCharacterSystem.Simulate(Time.fixedDeltaTime);
                await UniTask.Yield();
            }
        }
    }
}
