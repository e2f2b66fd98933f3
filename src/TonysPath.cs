/*
 * A path node whose tp list links it to other TonysPath nodes; it holds no logic.
 */
using UnityEngine;
using System.Collections.Generic;

public class TonysPath : MonoBehaviour
{
    public List<TonysPath> tp;
}
