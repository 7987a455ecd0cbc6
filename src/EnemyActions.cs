using UnityEngine;

/// <summary>
/// Class to manipulate the actions of the instantiations
/// </summary>
public class EnemyActions
{
    public delegate void EnemyMoveCommand(Vector3 pos, int viewID);
    /// <summary>
    /// Subscribers receive the current position and view id of the enemy to move.
    /// </summary>
    public event EnemyMoveCommand enemyMove;
    
    public delegate void EnemyMoveToPosCommand(Vector3 pos, Vector3 destino, int viewID);
    public event EnemyMoveToPosCommand enemyMoveToPos;

    /// <summary>
    /// Function to move the enemy
    /// </summary>
    /// <param name="pos">The actual position of the enemy</param>
    /// <param name="viewID">The viewID of the enemy</param>
    public void Move(Vector3 pos, int viewID)
    {
        // At least one handler must be subscribed before Move is called.
        enemyMove(pos, viewID);
    }

    /// <summary>
    /// Function to move the enemy to a certain position
    /// </summary>
    /// <param name="pos">The actual position of the enemy</param>
    /// <param name="destino">The position the enemy is going</param>
    /// <param name="viewID">The viewID of the enemy</param>
    public void MoveToPos(Vector3 pos, Vector3 destino, int viewID)
    {
        // At least one handler must be subscribed before MoveToPos is called.
        enemyMoveToPos(pos, destino, viewID);
    }
}
