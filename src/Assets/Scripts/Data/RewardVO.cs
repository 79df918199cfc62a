/*
 * Serializable reward that holds a single diamond amount.
 */
using System;

[Serializable]
public class RewardVO
{
    public int Diamond;
}
