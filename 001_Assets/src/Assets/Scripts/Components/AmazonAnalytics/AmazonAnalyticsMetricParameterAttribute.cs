/*
 * Marks event parameter types as metrics with an attribute and lets code test a parameter type for
 * that mark through IsMetricParameter.
 */
using System;

namespace PokerKO.Components.AmazonAnalytics
{
    public sealed class AmazonAnalyticsMetricParameterAttribute
        : Attribute
    {
    }

    public static class AmazonAnalyticsEventParameterTypeExtensions
    {
        public static bool IsMetricParameter(this AmazonAnalyticsEventParameterType parameterType)
        {
            return parameterType.HasAttribute<AmazonAnalyticsMetricParameterAttribute>();
        }
    }
}
