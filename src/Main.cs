/*
 * Awake initializes the framework core, then the proxies from the first child's Panda, then the
 * canvas UI.
 */
using framwork.cc;
using game;
using managers;
using UnityEngine;

public class Main:MonoBehaviour
{
    void Awake()
    {
        framework.Core.Init();

        Panda panda = transform.GetChild(0).GetComponent<Panda>();

        Proxies.Init(panda.name, panda.tips);

        new GameCanvas(GameObject.Find("Canvas"));
    }
}
