/*
 * A description and extension pair. A bare string or a tuple converts to it implicitly, and a lone
 * string fills both fields.
 */
namespace INPUT.Models;

public record FilterData(string Description, string Extension)
{
    public static implicit operator FilterData(string extension) => new(extension, extension);

    public static implicit operator FilterData((string Description, string Extension) config) =>
        new(config.Description, config.Extension);
}
