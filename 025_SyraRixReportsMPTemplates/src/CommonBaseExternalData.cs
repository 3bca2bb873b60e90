/*
 * Carries an access level, a user level, two activity counts and a template type. CheckAccessLevel
 * compares the stored int with the numeric value of one AccessLevelType.
 */
using System;

namespace SyraRix.Reports.MPTemplates
{
    public class CommonBaseExternalData
    {
        public int AccessLevel { get; set; }
        public UserLevelType UserLevel { get; set; }
        public int CurrentActivityCount { get; set; }
        public int ActiveActivityCount { get; set; }
        public TemplateType ActivityTemplate { get; set; }

        public Boolean CheckAccessLevel(AccessLevelType type)
        {
            return  AccessLevel == (int)type;
        }
    }
}
