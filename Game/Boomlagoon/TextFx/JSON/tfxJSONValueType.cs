/*
 * Enumerates the six kinds of value a JSON node can hold.
 */
using System;

namespace Boomlagoon.TextFx.JSON
{
    public enum tfxJSONValueType
    {
        String,
        Number,
        Object,
        Array,
        Boolean,
        Null
    }
}
