/*
 * Delegate type for callbacks taking a GameObject and a Hashtable.
 */
using UnityEngine;
using System.Collections;

public delegate void ShakeFunc(GameObject target, Hashtable hashTable);
