/*
 * Looks up beam templates either by AluBeamId or by Guid, and GetUid and GetAluBeamId convert
 * between the two keys. GetUid is nullable, so callers must handle an id that has no Guid. The
 * list methods narrow one step at a time: manufacturers first, then slot sizes for a manufacturer,
 * then grid sizes, then names. InsertTemplate returns the Guid of the new template.
 */
using System.Collections.Generic;
using System.IO;

namespace Zenledex.Alu
{
    public interface IBeamDb
    {
        FileInfo GetTemplatePath(AluBeamId aluBeamId);
        FileInfo GetTemplatePath(System.Guid uid);
        AluTemplateData GetTemplateData(AluBeamId aluBeamId);
        AluTemplateData GetTemplateData(System.Guid uid);
        System.Guid? GetUid(AluBeamId aluBeamId);
        AluBeamId GetAluBeamId(System.Guid uid);
        List<string> GetManufacturers();
        List<string> GetSlotSizes(string manufacturer);
        List<string> GetGridSizes(string manufacturer, string slotSize);
        List<string> GetNames(string manufacturer, string slotSize, string gridSize);

        System.Guid InsertTemplate(AluTemplateData data, FileInfo file);
        void DeleteTemplate(AluBeamId aluBeamId);
        void DeleteTemplate(System.Guid guid);
    }
}
