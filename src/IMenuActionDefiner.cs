/*
 * Contract whose only member returns a System.Type through GetActionIndexType.
 */
using System;

namespace Sellaren
{
    public interface IMenuActionDefiner
    {
        Type GetActionIndexType();
    }
}
