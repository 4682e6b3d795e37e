/*
 * Base for one table row; sheets find rows by this integer ID.
 */
using UnityEngine;

public abstract class ParamBase
{
    public abstract int ID { get; }
}
