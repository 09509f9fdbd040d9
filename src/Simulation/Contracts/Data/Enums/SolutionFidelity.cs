/*
 * Fidelity levels. As numbers Low is 0, Medium 1 and High 2, which is how JSON responses show
 * them.
 */
namespace Melmedex.Artemis.Simulation.Contracts.Data.Enums
{
    public enum SolutionFidelity
    {
        Low,
        Medium,
        High
    }
}
