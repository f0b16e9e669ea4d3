/*
 * Battle mode actions; Movement drives camera flight and Watchment drives looking.
 */
using Code.Infrastructure.Generators;

namespace Code.Infrastructure.Input
{
    public enum BattleModeActions
    {
        Movement,
        Watchment
    }
}
