/*
 * Marker attribute, allowed once per class or property, not inherited.
 */
using System;

namespace Dalnetix.Audit.Contract;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
public sealed class NoAuditAttribute : Attribute { }
