/*
 * Holds the mallet's move flag and target transform, with no behaviour.
 */
using UnityEngine;

public class MalletPlayerScript : MonoBehaviour
{
    public bool canMove;
    public Transform targetTr;
}
