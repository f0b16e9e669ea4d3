/*
 * Base for components that play one turn as an awaitable, cancellable task.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Code.OfficeGame.BattleMode.Actions
{
    public abstract class EntityTimelineActor : MonoBehaviour
    {
        public abstract UniTask PlayTurn(CancellationToken token);
    }
}
