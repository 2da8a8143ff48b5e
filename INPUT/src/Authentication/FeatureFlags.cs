/*
 * Bit flags that combine with |; None is zero and each feature is one bit.
 */
using System;

namespace INPUT.Authentication;

[Flags]
public enum FeatureFlags
{
	None = 0,

	NorderioInvestigate = 1 << 0,
	NorderioInvestigatePro = 1 << 1
}
