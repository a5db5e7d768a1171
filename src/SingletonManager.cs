/*
 * Instantiates each prefab in m_singletones only once. The static flag makes every later Awake,
 * for example after a scene reload, do nothing.
 */
using UnityEngine;

public class SingletonManager : MonoBehaviour
{
    public GameObject[] m_singletones;

    private static bool s_isInstantiated;

    private void Awake()
    {
        if (!s_isInstantiated)
        {
            s_isInstantiated = true;
            if (m_singletones != null)
            {
                EnumExt.ForEach(m_singletones, x => Instantiate(x));
            }
        }
    }
}
