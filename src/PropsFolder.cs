/*
 * Empty component with no behaviour; it only marks the object it is attached to.
 */
using UnityEngine;

public class PropsFolder : MonoBehaviour {

}
