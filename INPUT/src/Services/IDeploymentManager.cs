/*
 * Contract for deploying the default templates, with no arguments and no return value.
 */
namespace INPUT.Services;

public interface IDeploymentManager
{
    void DeployDefaultTemplates();
}
