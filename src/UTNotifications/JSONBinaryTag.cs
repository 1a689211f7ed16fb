/*
 * Node kind tags for the binary JSON format; values start at 1, so 0 names no member.
 */
using System;

namespace UTNotifications
{
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3,
        IntValue = 4,
        DoubleValue = 5,
        BoolValue = 6,
        FloatValue = 7,
    }
}
