/*
 * Turns a FlatNode expression tree into NHibernate DetachedCriteria over dynamic field values.
 * Eval dispatches each node: value nodes put their string in CurrentValue, eq and like nodes read
 * both operands through it and leave a DfItem/Value conjunction in CurrentJunction, and nnand or
 * nnor nodes collect those junctions into CurrentCriteria. The list passed in is changed in place,
 * gaining one DfValue criteria per extra AND operand, and Result returns that same list.
 */
using System;
using System.Collections.Generic;

using NHibernate.Criterion;

using Welvolor.ExpressionTree;
using Dalnetix.Core.Domain;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class DfFlatNodeVisitor : IExpressionEvaluator
    {
        public IList<DetachedCriteria> CriteriaList {
            get;
            set;
        }

        protected string CurrentOp {
            get;
            set;
        }
        protected string CurrentValue {
            get;
            set;
        }
        protected Junction CurrentJunction {
            get;
            set;
        }
        protected DetachedCriteria CurrentCriteria {
            get;
            set;
        }

        /// <summary>
        /// The list needs at least one criteria. The first one receives conditions until an AND
        /// moves on to a new one.
        /// </summary>
        public DfFlatNodeVisitor(IList<DetachedCriteria> criteria)
        {
            CriteriaList = criteria;
            CurrentCriteria = criteria[0];
        }

        /// <summary>
        /// Returns the visitor so calls can be chained. A FlatNode of none of the four kinds is
        /// passed over.
        /// </summary>
        public IExpressionEvaluator Eval(IExpression expr)
        {
            if (expr is FlatNode)
            {
                FlatNode node = expr as FlatNode;
                if (node.IsBinaryOp)
                {
                    VisitBinary(node);
                } else if (node.IsValue)
                {
                    VisitUnary(node);
                } else if (node.IsUnaryOp)
                {
                    VisitUnaryOp(node);
                }
                else if (node.IsNnary)
                {
                    VisitNnary(node);
                } else
                {
                    return this;
                }
                return this;
            }
            throw new NotImplementedException();
        }

        public object Result()
        {
            return CriteriaList;
        }

        /// <summary>
        /// Both sides must be value nodes, and the left one must parse as a Guid or new Guid throws
        /// FormatException. The conjunction is only stored in CurrentJunction; an n-ary parent adds
        /// it to a criteria.
        /// </summary>
        public IExpressionEvaluator VisitBinary(FlatNode expr)
        {
            string lhs = string.Empty;
            string rhs = string.Empty;
            Conjunction conjunction = Restrictions.Conjunction();
            if (expr.Type == "eq" || expr.Type == "like")
            {
                expr.GetLeftHandSide().Eval(this);
                lhs = CurrentValue;
                expr.GetRightHandSide().Eval(this);
                rhs = CurrentValue;
                SimpleExpression dfitem = Restrictions.Eq("DfItem.Id", new Guid(lhs));
                SimpleExpression dfvalue = null;
                if(expr.Type == "eq")
                {
                    dfvalue = Restrictions.Eq("Value", rhs);
                } else if(expr.Type == "like")
                {
                    // The fragment wraps the raw value column in pipes, so rhs matches one whole
                    // pipe-separated element. A stored a|b|c becomes |a|b|c|, which matches b but
                    // not ab.
                    dfvalue = Restrictions.Like(
                        Projections.SqlProjection(
                            "'|' + VALUE_0064 + '|' as myDfVal", 
                            new[] {"myDfVal"},
                            new NHibernate.Type.IType[]{ NHibernate.NHibernateUtil.String}
                            ),
                        string.Format(
                            "%|{0}|%",
                            rhs));
                }
                    
                conjunction.Add(dfitem).Add(dfvalue);
                CurrentJunction = conjunction;
            } else
            {
                throw new NotImplementedException();
            }
            return this;
        }

        public IExpressionEvaluator VisitNnary(FlatNode expr)
        {
            // For nnand, each binary child gets its own criteria, since one row carries a single
            // DfItem.Id and a conjunction of two different items on one row never matches. For
            // nnor, every child goes into one disjunction that is added once at the end.
            bool willJoinLater = false;
            if (expr.Nodes != null)
            {
                Junction thisjunction = null;
                if (expr.Type == "nnand")
                {
                    thisjunction = Restrictions.Conjunction();
                    willJoinLater = true;
                } else if (expr.Type == "nnor")
                {
                    thisjunction = Restrictions.Disjunction();
                } else
                {
                    throw new NotImplementedException();
                }
                for (int i = 0; i < expr.Nodes.Count; i++)
                {
                    if (expr.Nodes[i] != null)
                    {
                        expr.Nodes[i].Eval(this);
                        if (willJoinLater)
                        {
                            if (expr.Nodes[i].IsBinaryOp)
                            {
                                thisjunction.Add(CurrentJunction);
                                CurrentCriteria.Add(thisjunction);
                            }
                            // Every child but the last opens a new active DfValue criteria
                            // projecting Owner. So three binary children fill the current criteria
                            // and two appended ones.
                            if (i < expr.Nodes.Count - 1)
                            {
                                DetachedCriteria criteria = DetachedCriteria.For<DfValue>();
                                CriteriaList.Add(criteria);
                                criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
                                criteria.SetProjection(Projections.Property<DfValue>(x => x.Owner));
                                CurrentCriteria = criteria;
                                thisjunction = Restrictions.Conjunction();
                            }
                        } else
                        {
                            thisjunction.Add(CurrentJunction);
                        }
                    }
                }
                if (!willJoinLater)
                {
                    CurrentCriteria.Add(thisjunction);
                }
            }
            return this;
        }

        public IExpressionEvaluator VisitUnary(FlatNode expr)
        {
            // A null string becomes empty, so a blank left operand fails the Guid parse.
            CurrentValue = expr.StringValue ?? "";
            return this;
        }

        public IExpressionEvaluator VisitUnaryOp(FlatNode expr)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// True when the children list is null or empty.
        /// </summary>
        public static bool IsEmpty(FlatNode f)
        {
            return f.Nodes == null || f.Nodes.Count == 0;
        }
    }
}
