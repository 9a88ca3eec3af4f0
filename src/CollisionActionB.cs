/*
 * Rebroadcasts a reported type as ObjectCollided to every script on its object; none of them need
 * answer.
 */
using UnityEngine;

[System.Serializable]
public class CollisionActionB : MonoBehaviour
{
    public void CollisionOccured (int theTargetType) {
        SendMessage ("ObjectCollided", theTargetType, SendMessageOptions.DontRequireReceiver);
    }
}
