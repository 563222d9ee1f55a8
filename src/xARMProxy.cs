using UnityEngine;

[ExecuteInEditMode]
public class xARMProxy : UnityEngine.MonoBehaviour
{
}
