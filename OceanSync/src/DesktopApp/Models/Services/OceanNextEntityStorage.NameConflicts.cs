/*
 * Decides, for eleven entity types, whether an incoming entity's name clashes with another stored
 * row under the same parent in the local database. IsNameAlreadyExist picks a branch by the
 * conflicted copy's runtime type. It loads two stored rows, one by the copy's CloudID and one by
 * the new entity's Id, and it needs both a name clash from NameExistsInSameFolder and equal parent
 * keys on those two rows. Both methods read through the shared _oceanNextDbContext and return
 * false for any type they do not list.
 */
using Caliburn.Micro;
using OceanSync.Core.Data.MyBox;
using Microsoft.EntityFrameworkCore;
using Serilog;
using OceanSync.DesktopApp.Models.Interfaces;
using System.Windows;
using Newtonsoft.Json;
using System.Net.NetworkInformation;

namespace OceanSync.DesktopApp.Models.Services;

public partial class OceanNextEntityStorage : IEntityStorage
{

    /// <summary>
    /// Result is true only when a same-named sibling of the conflicted copy exists and the row
    /// holding that CloudID sits under the same parent as the row holding the new entity's Id.
    /// </summary>
    private async Task<bool> IsNameAlreadyExist<T>(T conflictedCopy, T newEntity) where T : class, IEntity
    {
        // Branches compare Type objects for equality, so only the exact runtime type matches; an
        // instance of a class derived from one of these types reaches the final return false.
        switch (conflictedCopy.GetType())
        {
            case var type when type == typeof(Dept):
                {
                    // Stored row sharing the conflicted copy's CloudID; its parent key is one side
                    // of the comparison below.
                    Dept localEntity = await _oceanNextDbContext.Dept.FirstOrDefaultAsync(x => x.CloudID == conflictedCopy.CloudID);

                    // Stored row carrying the new entity's Id, which gives the other side of the
                    // parent comparison.
                    Dept existingEntity = await _oceanNextDbContext.Dept.FirstOrDefaultAsync(x => x.Id == newEntity.Id);

                    // The && evaluates NameExistsInSameFolder first, so parent keys are read only
                    // after a same-name sibling is found. Example: the copy is named "Lab", and
                    // another Dept with FacilityId 4 is also named "Lab"; the result is true only
                    // if both loaded rows also have FacilityId 4.
                    return await NameExistsInSameFolder(conflictedCopy) && localEntity.FacilityId == existingEntity.FacilityId;
                }
            case var type when type == typeof(Generator):
                {
                    Generator localEntity = await _oceanNextDbContext.Generator.FirstOrDefaultAsync(x => x.CloudID == conflictedCopy.CloudID);

                    Generator existingEntity = await _oceanNextDbContext.Generator.FirstOrDefaultAsync(x => x.Id == newEntity.Id);

                    return await NameExistsInSameFolder(conflictedCopy) && localEntity.RoomId == existingEntity.RoomId;
                }
            case var type when type == typeof(MeasFolder):
                {
                    MeasFolder localEntity = await _oceanNextDbContext.MeasFolder.FirstOrDefaultAsync(x => x.CloudID == conflictedCopy.CloudID);

                    MeasFolder existingEntity = await _oceanNextDbContext.MeasFolder.FirstOrDefaultAsync(x => x.Id == newEntity.Id);

                    // MeasFolder is scoped by two keys, so RoomId and ParentFolderId must both
                    // agree, matching the two-key filter that NameExistsInSameFolder uses for this
                    // type.
                    return await NameExistsInSameFolder(conflictedCopy) && localEntity.RoomId == existingEntity.RoomId && localEntity.ParentFolderId == existingEntity.ParentFolderId;
                }
            case var type when type == typeof(ReportTemplate):
                {
                    ReportTemplate localEntity = await _oceanNextDbContext.ReportTemplate.FirstOrDefaultAsync(x => x.CloudID == conflictedCopy.CloudID);

                    ReportTemplate existingEntity = await _oceanNextDbContext.ReportTemplate.FirstOrDefaultAsync(x => x.Id == newEntity.Id);

                    return await NameExistsInSameFolder(conflictedCopy) && localEntity.FolderId == existingEntity.FolderId;
                }
            case var type when type == typeof(ReportTemplateFolder):
                {
                    ReportTemplateFolder localEntity = await _oceanNextDbContext.ReportTemplateFolder.FirstOrDefaultAsync(x => x.CloudID == conflictedCopy.CloudID);

                    ReportTemplateFolder existingEntity = await _oceanNextDbContext.ReportTemplateFolder.FirstOrDefaultAsync(x => x.Id == newEntity.Id);

                    return await NameExistsInSameFolder(conflictedCopy) && localEntity.ParentFolderId == existingEntity.ParentFolderId;
                }
            case var type when type == typeof(Room):
                {
                    Room localEntity = await _oceanNextDbContext.Room.FirstOrDefaultAsync(x => x.CloudID == conflictedCopy.CloudID);

                    Room existingEntity = await _oceanNextDbContext.Room.FirstOrDefaultAsync(x => x.Id == newEntity.Id);

                    // A Room's parent is its department, so DepartmentId is the only key compared
                    // here.
                    return await NameExistsInSameFolder(conflictedCopy) && localEntity.DepartmentId == existingEntity.DepartmentId;
                }
            case var type when type == typeof(SessionMeas):
                {
                    SessionMeas localEntity = await _oceanNextDbContext.SessionMeas.FirstOrDefaultAsync(x => x.CloudID == conflictedCopy.CloudID);

                    SessionMeas existingEntity = await _oceanNextDbContext.SessionMeas.FirstOrDefaultAsync(x => x.Id == newEntity.Id);

                    // SessionMeas, like MeasFolder, needs both RoomId and FolderId equal before a
                    // clash counts.
                    return await NameExistsInSameFolder(conflictedCopy) && localEntity.RoomId == existingEntity.RoomId && localEntity.FolderId == existingEntity.FolderId;
                }
            case var type when type == typeof(SessionTemplate):
                {
                    SessionTemplate localEntity = await _oceanNextDbContext.SessionTemplate.FirstOrDefaultAsync(x => x.CloudID == conflictedCopy.CloudID);

                    SessionTemplate existingEntity = await _oceanNextDbContext.SessionTemplate.FirstOrDefaultAsync(x => x.Id == newEntity.Id);

                    return await NameExistsInSameFolder(conflictedCopy) && localEntity.FolderId == existingEntity.FolderId;
                }
            case var type when type == typeof(SessionTemplateFolder):
                {
                    SessionTemplateFolder localEntity = await _oceanNextDbContext.SessionTemplateFolder.FirstOrDefaultAsync(x => x.CloudID == conflictedCopy.CloudID);

                    SessionTemplateFolder existingEntity = await _oceanNextDbContext.SessionTemplateFolder.FirstOrDefaultAsync(x => x.Id == newEntity.Id);

                    return await NameExistsInSameFolder(conflictedCopy) && localEntity.ParentFolderId == existingEntity.ParentFolderId;
                }
            case var type when type == typeof(Tube):
                {
                    Tube localEntity = await _oceanNextDbContext.Tube.FirstOrDefaultAsync(x => x.CloudID == conflictedCopy.CloudID);

                    Tube existingEntity = await _oceanNextDbContext.Tube.FirstOrDefaultAsync(x => x.Id == newEntity.Id);

                    // A Tube's siblings are the other tubes of the same generator, so GeneratorId
                    // is the key.
                    return await NameExistsInSameFolder(conflictedCopy) && localEntity.GeneratorId == existingEntity.GeneratorId;
                }
            case var type when type == typeof(UserDefEquipment):
                {
                    UserDefEquipment localEntity = await _oceanNextDbContext.UserDefEquipment.FirstOrDefaultAsync(x => x.CloudID == conflictedCopy.CloudID);

                    UserDefEquipment existingEntity = await _oceanNextDbContext.UserDefEquipment.FirstOrDefaultAsync(x => x.Id == newEntity.Id);

                    // UserDefEquipment is scoped by a generic ParentId rather than a folder or
                    // room key.
                    return await NameExistsInSameFolder(conflictedCopy) && localEntity.ParentId == existingEntity.ParentId;
                }
        }

        // Reached for any runtime type not listed above, which reports no clash.
        return false;
    }

    /// <summary>
    /// True when another row of the same type has the same name under the same parent.
    /// </summary>
    private async Task<bool> NameExistsInSameFolder<T>(T entity) where T : class, IEntity
    {
        // Type patterns also match derived types, unlike the exact Type comparison in
        // IsNameAlreadyExist. Each arm builds a query that EF Core runs in the database. The query
        // excludes the entity's own row by Id and filters on Name and the same parent keys.
        // AnyAsync then reports whether any such row exists. Example: a Room with Id 7, Name "A"
        // and DepartmentId 3 returns true if a stored Room with Id 9, Name "A" and DepartmentId 3
        // exists, and false if that room's DepartmentId is 5. The Name and keys come from the
        // in-memory entity passed in, not from its stored row.
        return entity switch
        {
            Dept e => await _oceanNextDbContext.Dept.AnyAsync(x => x.Id != e.Id && x.Name == e.Name && x.FacilityId == e.FacilityId),
            Generator e => await _oceanNextDbContext.Generator.AnyAsync(x => x.Id != e.Id && x.Name == e.Name && x.RoomId == e.RoomId),
            MeasFolder e => await _oceanNextDbContext.MeasFolder.AnyAsync(x => x.Id != e.Id && x.Name == e.Name && x.RoomId == e.RoomId && x.ParentFolderId == e.ParentFolderId),
            ReportTemplate e => await _oceanNextDbContext.ReportTemplate.AnyAsync(x => x.Id != e.Id && x.Name == e.Name && x.FolderId == e.FolderId),
            ReportTemplateFolder e => await _oceanNextDbContext.ReportTemplateFolder.AnyAsync(x => x.Id != e.Id && x.Name == e.Name && x.ParentFolderId == e.ParentFolderId),
            Room e => await _oceanNextDbContext.Room.AnyAsync(x => x.Id != e.Id && x.Name == e.Name && x.DepartmentId == e.DepartmentId),
            SessionMeas e => await _oceanNextDbContext.SessionMeas.AnyAsync(x => x.Id != e.Id && x.Name == e.Name && x.RoomId == e.RoomId && x.FolderId == e.FolderId),
            SessionTemplate e => await _oceanNextDbContext.SessionTemplate.AnyAsync(x => x.Id != e.Id && x.Name == e.Name && x.FolderId == e.FolderId),
            SessionTemplateFolder e => await _oceanNextDbContext.SessionTemplateFolder.AnyAsync(x => x.Id != e.Id && x.Name == e.Name && x.ParentFolderId == e.ParentFolderId),
            Tube e => await _oceanNextDbContext.Tube.AnyAsync(x => x.Id != e.Id && x.Name == e.Name && x.GeneratorId == e.GeneratorId),
            UserDefEquipment e => await _oceanNextDbContext.UserDefEquipment.AnyAsync(x => x.Id != e.Id && x.Name == e.Name && x.ParentId == e.ParentId),
            _ => false
        };
    }
}
