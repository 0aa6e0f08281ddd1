/*
 * Empty virtual `Init`, `Process` and `Release` hooks for scene controllers to override.
 */
using UnityEngine;

public class BaseController : MonoBehaviour
{
    public GameObject self;

    public virtual void Init()
    {
    }

    public virtual void Process()
    {
    }

    public virtual void Release()
    {
    }
}
