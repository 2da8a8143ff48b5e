/*
 * Feature filter that always reports enabled, whatever the evaluation context.
 */
using Microsoft.FeatureManagement;

namespace INPUT.Properties;

public class RequireFullAppFilter : IFeatureFilter
{
  public Task<bool> EvaluateAsync(FeatureFilterEvaluationContext context)
  {
    return Task.FromResult(true);
  }
}
