// Stand-in for Infragistics for WPF (Infragistics.Olap): the filter conditions a user sets on the
// members of a level: by a measure's value, by top (or bottom) values of a measure, or by the
// member's caption. Expressions of one group on one level form one filter. They keep the values
// they are given.
using Infragistics.Olap.Data;

namespace Infragistics.Olap;

public enum ValueCondition
{
    Equals,
    NotEquals,
    GreaterThan,
    GreaterThanOrEqual,
    LessThan,
    LessThanOrEqual,
    Between,
    NotBetween,
}

/// <summary>Named after the MDX function that keeps the members.</summary>
public enum TopValueCondition
{
    TopCount,
    BottomCount,
    TopPercent,
    BottomPercent,
    TopSum,
    BottomSum,
}

public enum LabelCondition
{
    Equals,
    NotEquals,
    BeginsWith,
    DoesNotBeginWith,
    EndsWith,
    DoesNotEndWith,
    Contains,
    DoesNotContain,
}

public interface IFilterExpressionGroup
{
}

public interface IFilterExpression
{
    ILevel Level { get; }
    IFilterExpressionGroup? Group { get; }
}

public abstract class ValueConditionExpressionBase : IFilterExpression
{
    public ILevel Level { get; set; } = null!;
    public IFilterExpressionGroup? Group { get; set; }
    public IMeasure Measure { get; set; } = null!;
}

/// <summary>Keeps the members whose measure value meets the condition (Between: Value to UpperValue).</summary>
public class ValueConditionExpression : ValueConditionExpressionBase
{
    public ValueCondition Condition { get; set; }
    public double Value { get; set; }
    public double UpperValue { get; set; }
}

/// <summary>Keeps the top or bottom members by the measure: a count, a percent or a sum.</summary>
public class TopValueConditionExpression : ValueConditionExpressionBase
{
    public TopValueCondition Condition { get; set; }
    public double Value { get; set; }
}

/// <summary>Keeps the members whose caption meets the condition.</summary>
public class LabelConditionExpression : IFilterExpression
{
    public ILevel Level { get; set; } = null!;
    public IFilterExpressionGroup? Group { get; set; }
    public LabelCondition Condition { get; set; }
    public string Value { get; set; } = string.Empty;
}
