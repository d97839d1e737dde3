/*
 * Carries only its own Id and the owning StandardEdition's id.
 */
namespace ControlCenter.Domain.Entities;

// 판본(StandardEdition)의 원문 파일.
public class StandardSourceFile
{
    public int Id { get; set; }

    public int StandardEditionId { get; set; }
}
