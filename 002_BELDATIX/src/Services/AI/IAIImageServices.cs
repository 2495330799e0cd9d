/*
 * Generates images from a text prompt, synchronously or as a task, returning string results.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BELDATIX.Services.AI;

public interface IAIImageServices
{
    public List<string> GenerateImage(string prompt);
    public Task<List<string>> GenerateImageAsync(string prompt);
}
