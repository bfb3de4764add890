/*
 * Tags data reset scope, variable type and bool kind; each enum defaults to Default.
 */
using UnityEngine;

public enum RRDataResetType
{
    Default,
    SingleGameplay,
    ApplicationSession
}

public enum RRVariableType
{
    Default,
    Float,
    String,
    Bool
}

public enum RRDataBoolType
{
    Default,
    Achievement
}
