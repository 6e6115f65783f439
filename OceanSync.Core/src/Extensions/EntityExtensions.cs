/*
 * Converts between entity classes and EntityType values, orders folder and equipment lists so each
 * item follows its parent, and rewrites foreign-key GUIDs between local database Ids and cloud
 * IDs. ToRequestModel clones an entity and runs PrepareIDsForCloud on the clone. That dispatcher
 * picks an overload by runtime type, and each overload looks up the referenced rows in
 * OceanNextDbContext by local Id and swaps in their CloudID. The PrepareIDsForNext overloads map
 * the other way: they look rows up by CloudID, adopt the local Id of the entity's own row and
 * replace references with local Ids. Except for the SharedRow overload, which returns a copy, both
 * families edit the passed object in place, return a bool for whether its references resolved, and
 * never save to the context.
 */
using OceanSync.Core.Data;
using OceanSync.Core.Data.MyBox;
using OceanSync.Core.Enums;
using OceanSync.Core.DTOs.Cloud;
using OceanSync.Core.Helpers;

namespace OceanSync.Core.Extensions;

/// <summary>
/// Holds no fields, so every result depends only on the arguments and on what the database context
/// holds at the time of the call.
/// </summary>
public static class EntityExtensions
{
    /// <summary>
    /// Maps each listed EntityType value to its entity class. Any other value, such as an undefined
    /// number cast to the enum, gives null rather than throwing, so callers must check the result.
    /// </summary>
    public static Type? GetEntityTypeAsType(this EntityType entityType)
    {
        return entityType switch
        {
            EntityType.Dept => typeof(Dept),
            EntityType.Facility => typeof(Facility),
            EntityType.Generator => typeof(Generator),
            EntityType.MeasFolder => typeof(MeasFolder),
            EntityType.ReportTemplate => typeof(ReportTemplate),
            EntityType.ReportTemplateFolder => typeof(ReportTemplateFolder),
            EntityType.Room => typeof(Room),
            EntityType.SessionMeas => typeof(SessionMeas),
            EntityType.SessionTemplate => typeof(SessionTemplate),
            EntityType.SessionTemplateFolder => typeof(SessionTemplateFolder),
            EntityType.Tube => typeof(Tube),
            EntityType.UserDefEquipment => typeof(UserDefEquipment),
            _ => null
        };
    }
    /// <summary>
    /// Inverse of GetEntityTypeAsType, resolved from the type argument. Each test is an exact type
    /// equality, so a class derived from a listed entity matches none of them and reaches the
    /// exception. At most one test can match, so their order does not change the result.
    /// </summary>
    public static EntityType GetTypeAsEntityType<T>() where T : class, IEntity
    {
        var entityType = typeof(T);

        if (entityType != null)
        {
            if (entityType == typeof(Facility))
                return EntityType.Facility;
            if (entityType == typeof(Dept))
                return EntityType.Dept;
            if (entityType == typeof(Room))
                return EntityType.Room;
            if (entityType == typeof(UserDefEquipment))
                return EntityType.UserDefEquipment;
            if (entityType == typeof(SessionMeas))
                return EntityType.SessionMeas;
            if (entityType == typeof(SessionTemplate))
                return EntityType.SessionTemplate;
            if (entityType == typeof(ReportTemplate))
                return EntityType.ReportTemplate;
            if (entityType == typeof(MeasFolder))
                return EntityType.MeasFolder;
            if (entityType == typeof(ReportTemplateFolder))
                return EntityType.ReportTemplateFolder;
            if (entityType == typeof(SessionTemplateFolder))
                return EntityType.SessionTemplateFolder;
            if (entityType == typeof(Generator))
                return EntityType.Generator;
            if (entityType == typeof(Tube))
                return EntityType.Tube;
        };
        // Reached for any IEntity class not tested above. A plain Exception is thrown, not a more
        // specific type.
        throw new Exception("Unknown EntityType");
    }

    // sort entities to create nested tree in meas folder dialog
    public static List<MeasFolder> SortHierarchical(this IEnumerable<MeasFolder> measFolders)
    {
        // Works on a copy, so the caller's sequence is enumerated once and not changed. Items move
        // to sortedList in passes. An item moves once no remaining item has the Id its
        // ParentFolderId points to, so a parent lands before its children. Example: input C
        // (parent B), B (parent A), A (parent not in the list): pass 1 moves A, pass 2 moves B,
        // pass 3 moves C, giving A, B, C.
        List<MeasFolder> originalList = measFolders.ToList();
        List<MeasFolder> sortedList = new();

        // Starts at -1 so the first pass runs. After that it holds the count from before the
        // latest pass, and the loop stops when a pass moves nothing.
        int originalCount = -1;
        // Items whose parents never leave the list, such as two folders naming each other as
        // parent, end the loop still in originalList. They and their descendants are missing from
        // the returned list.
        while (originalList.Any() && originalCount != originalList.Count)
        {
            originalCount = originalList.Count;
            for (int i = 0; i < originalList.Count; i++)
            {
                MeasFolder measFolder = originalList[i];
                // SingleOrDefault throws InvalidOperationException if two remaining items share
                // the parent's Id. A ParentFolderId that matches no remaining item marks either a
                // root or an item whose parent has already moved.
                if (originalList.SingleOrDefault(x => x.Id == measFolder.ParentFolderId) == null)
                {
                    sortedList.Add(measFolder);
                    // Removing at index i shifts the next item into slot i, and i++ then passes
                    // over it. That item is checked on a later pass, so a child still never comes
                    // before its parent.
                    originalList.Remove(measFolder);
                }
            }
        }
        return sortedList;
    }

    // sort entities to create nested tree in meas folder dialog
    public static List<SessionTemplateFolder> SortHierarchical(this IEnumerable<SessionTemplateFolder> templateFolders)
    {
        // Same pass-based ordering as the MeasFolder overload, keyed on Id and ParentFolderId. The
        // loop notes there apply here too.
        List<SessionTemplateFolder> originalList = templateFolders.ToList();
        List<SessionTemplateFolder> sortedList = new();

        int originalCount = -1;
        while (originalList.Any() && originalCount != originalList.Count)
        {
            originalCount = originalList.Count;
            for (int i = 0; i < originalList.Count; i++)
            {
                SessionTemplateFolder templateFolder = originalList[i];
                if (originalList.SingleOrDefault(x => x.Id == templateFolder.ParentFolderId) == null)
                {
                    sortedList.Add(templateFolder);
                    originalList.Remove(templateFolder);
                }
            }
        }
        return sortedList;
    }

    // sort entities to create nested tree in meas folder dialog
    public static List<ReportTemplateFolder> SortHierarchical(this IEnumerable<ReportTemplateFolder> reportTemplateFolders)
    {
        // Same pass-based ordering as the MeasFolder overload, keyed on Id and ParentFolderId.
        List<ReportTemplateFolder> originalList = reportTemplateFolders.ToList();
        List<ReportTemplateFolder> sortedList = new();

        int originalCount = -1;
        while (originalList.Any() && originalCount != originalList.Count)
        {
            originalCount = originalList.Count;
            for (int i = 0; i < originalList.Count; i++)
            {
                ReportTemplateFolder reportTemplateFolder = originalList[i];
                if (originalList.SingleOrDefault(x => x.Id == reportTemplateFolder.ParentFolderId) == null)
                {
                    sortedList.Add(reportTemplateFolder);
                    originalList.Remove(reportTemplateFolder);
                }
            }
        }
        return sortedList;
    }

    // sort entities to create nested tree in UserDefEquipmen dialog
    public static List<UserDefEquipment> SortHierarchical(this IEnumerable<UserDefEquipment> userDefEquipments)
    {
        // Same ordering, but the parent link is ParentId, which can also name a generator, tube or
        // room. An item whose ParentId points to a record outside this list counts as a root.
        List<UserDefEquipment> originalList = userDefEquipments.ToList();
        List<UserDefEquipment> sortedList = new();

        int originalCount = -1;
        while (originalList.Any() && originalCount != originalList.Count)
        {
            originalCount = originalList.Count;
            for (int i = 0; i < originalList.Count; i++)
            {
                UserDefEquipment userDefEquipment = originalList[i];
                if (originalList.SingleOrDefault(x => x.Id == userDefEquipment.ParentId) == null)
                {
                    sortedList.Add(userDefEquipment);
                    originalList.Remove(userDefEquipment);
                }
            }
        }
        return sortedList;
    }
    // sort entities to create nested tree in meas folder dialog
    public static List<MeasFolder> SortHierarchicalFromCloud(this IEnumerable<MeasFolder> measFolders)
    {
        // Same pass-based ordering as SortHierarchical, but parents are found by CloudID, for
        // lists whose ParentFolderId already holds cloud IDs. A folder with a null CloudID never
        // matches a parent reference, so its children are treated as roots.
        List<MeasFolder> originalList = measFolders.ToList();
        List<MeasFolder> sortedList = new();

        int originalCount = -1;
        while (originalList.Any() && originalCount != originalList.Count)
        {
            originalCount = originalList.Count;
            for (int i = 0; i < originalList.Count; i++)
            {
                MeasFolder measFolder = originalList[i];
                if (originalList.SingleOrDefault(x => x.CloudID == measFolder.ParentFolderId) == null)
                {
                    sortedList.Add(measFolder);
                    originalList.Remove(measFolder);
                }
            }
        }
        return sortedList;
    }

    // sort entities to create nested tree in meas folder dialog
    public static List<SessionTemplateFolder> SortHierarchicalFromCloud(this IEnumerable<SessionTemplateFolder> templateFolders)
    {
        // Same CloudID-keyed ordering as the MeasFolder overload above.
        List<SessionTemplateFolder> originalList = templateFolders.ToList();
        List<SessionTemplateFolder> sortedList = new();

        int originalCount = -1;
        while (originalList.Any() && originalCount != originalList.Count)
        {
            originalCount = originalList.Count;
            for (int i = 0; i < originalList.Count; i++)
            {
                SessionTemplateFolder templateFolder = originalList[i];
                if (originalList.SingleOrDefault(x => x.CloudID == templateFolder.ParentFolderId) == null)
                {
                    sortedList.Add(templateFolder);
                    originalList.Remove(templateFolder);
                }
            }
        }
        return sortedList;
    }

    // sort entities to create nested tree in meas folder dialog
    public static List<ReportTemplateFolder> SortHierarchicalFromCloud(this IEnumerable<ReportTemplateFolder> reportTemplateFolders)
    {
        // Same CloudID-keyed ordering as the MeasFolder overload above.
        List<ReportTemplateFolder> originalList = reportTemplateFolders.ToList();
        List<ReportTemplateFolder> sortedList = new();

        int originalCount = -1;
        while (originalList.Any() && originalCount != originalList.Count)
        {
            originalCount = originalList.Count;
            for (int i = 0; i < originalList.Count; i++)
            {
                ReportTemplateFolder reportTemplateFolder = originalList[i];
                if (originalList.SingleOrDefault(x => x.CloudID == reportTemplateFolder.ParentFolderId) == null)
                {
                    sortedList.Add(reportTemplateFolder);
                    originalList.Remove(reportTemplateFolder);
                }
            }
        }
        return sortedList;
    }

    // sort entities to create nested tree in UserDefEquipmen dialog
    public static List<UserDefEquipment> SortHierarchicalFromCloud(this IEnumerable<UserDefEquipment> userDefEquipments)
    {
        // Same CloudID-keyed ordering, with ParentId as the parent link.
        List<UserDefEquipment> originalList = userDefEquipments.ToList();
        List<UserDefEquipment> sortedList = new();

        int originalCount = -1;
        while (originalList.Any() && originalCount != originalList.Count)
        {
            originalCount = originalList.Count;
            for (int i = 0; i < originalList.Count; i++)
            {
                UserDefEquipment userDefEquipment = originalList[i];
                if (originalList.SingleOrDefault(x => x.CloudID == userDefEquipment.ParentId) == null)
                {
                    sortedList.Add(userDefEquipment);
                    originalList.Remove(userDefEquipment);
                }
            }
        }
        return sortedList;
    }

    /// <summary>
    /// Builds a push request for one entity. The IDs are rewritten on the object returned by Clone,
    /// and that object is what the request carries. The argument's own Id and EntityType go into
    /// the error message and the EntityType field. Throws whenever PrepareIDsForCloud returns
    /// false, which includes types the dispatcher does not list.
    /// </summary>
    public static EntityPushRequest ToRequestModel(
    this IEntity entity,
    OceanNextDbContext dbContext,
    Guid deviceFingerprint,
    int apiVersion)
    {
        var entityClone = entity.Clone();

        if (!entityClone.PrepareIDsForCloud(dbContext))
        {
            throw new Exception($"Parent of entity {entity.Id} with type {entity.EntityType} was not synced.");
        }

        // RequestId is a new Guid on every call, so two requests built from the same entity carry
        // different ids. DeviceFingerprint and ApiVersion are passed through as given.
        return new EntityPushRequest
        {
            EntityType = entity.EntityType,
            Entity = entityClone,
            DeviceFingerprint = deviceFingerprint,
            RequestId = Guid.NewGuid(),
            ApiVersion = apiVersion
        };
    }

    /// <summary>
    /// Dispatches on the runtime type to the matching overload below. Each overload rewrites the
    /// entity's reference fields from local Ids to CloudIDs in place. Each returns whether those
    /// references were mapped or may stay as they are.
    /// </summary>
    public static bool PrepareIDsForCloud(this IEntity entity, OceanNextDbContext dbContext)
    {
        switch (entity)
        {
            case Facility facility:
                return PrepareIDsForCloud(facility, dbContext);
            case Dept department:
                return PrepareIDsForCloud(department, dbContext);
            case Generator generator:
                return PrepareIDsForCloud(generator, dbContext);
            case Tube tube:
                return PrepareIDsForCloud(tube, dbContext);
            case SessionMeas sessionMeas:
                return PrepareIDsForCloud(sessionMeas, dbContext);
            case SessionTemplate sessionTemplate:
                return PrepareIDsForCloud(sessionTemplate, dbContext);
            case UserDefEquipment userDefEquipment:
                return PrepareIDsForCloud(userDefEquipment, dbContext);
            case Room room:
                return PrepareIDsForCloud(room, dbContext);
            case MeasFolder measFolder:
                return PrepareIDsForCloud(measFolder, dbContext);
            case SessionTemplateFolder sessionTemplateFolder:
                return PrepareIDsForCloud(sessionTemplateFolder, dbContext);
            case ReportTemplate reportTemplate:
                return PrepareIDsForCloud(reportTemplate, dbContext);
            case ReportTemplateFolder reportTemplateFolder:
                return PrepareIDsForCloud(reportTemplateFolder, dbContext);
            // Any other IEntity type gets false, which ToRequestModel turns into an exception.
            default:
                return false;
        }
    }

    // for facility is not needed
    public static bool PrepareIDsForCloud(this Facility facility, OceanNextDbContext dbContext)
    {
        // The context is not read, and true is returned whatever the facility holds.
        return true;
    }

    // for department
    public static bool PrepareIDsForCloud(this Dept department, OceanNextDbContext dbContext)
    {
        // Pattern shared by the single-reference overloads below. Look up the referenced row by
        // local Id, copy its CloudID into the reference when it has one, and accept an empty
        // reference as top level. Example: FacilityId names a facility whose CloudID is set, so
        // FacilityId becomes that CloudID and the method returns true. If that facility has no
        // CloudID yet, FacilityId keeps the local Id and the method returns false.
        Facility? facility = dbContext.Facility.FirstOrDefault(x => x.Id == department.FacilityId);
        bool result = false;
        if (facility != null)
        {
            if (facility.CloudID != null)
            {
                department.FacilityId = facility.CloudID.Value;
                result = true;
            }
        }
        // This check comes after the lookup, so an empty FacilityId gives true even though no
        // facility was found.
        if (department.FacilityId == Guid.Empty)
        {
            result = true;
        }

        return result;
    }

    // for generator
    public static bool PrepareIDsForCloud(this Generator generator, OceanNextDbContext dbContext)
    {
        // Same pattern as Dept. RoomId becomes the room's CloudID; the result is false while that
        // room has no CloudID, and true for an empty RoomId.
        Room? room = dbContext.Room.FirstOrDefault(x => x.Id == generator.RoomId);
        bool result = false;
        if (room != null)
        {
            if (room.CloudID != null)
            {
                generator.RoomId = room.CloudID.Value;
                result = true;
            }
        }
        if (generator.RoomId == Guid.Empty)
        {
            result = true;
        }

        return result;
    }

    // for tube
    public static bool PrepareIDsForCloud(this Tube tube, OceanNextDbContext dbContext)
    {
        // Same pattern as Dept, applied to GeneratorId against the Generator table.
        Generator? generator = dbContext.Generator.FirstOrDefault(x => x.Id == tube.GeneratorId);
        bool result = false;
        if (generator != null)
        {
            if (generator.CloudID != null)
            {
                tube.GeneratorId = generator.CloudID.Value;
                result = true;
            }
        }
        if (tube.GeneratorId == Guid.Empty)
        {
            result = true;
        }

        return result;
    }

    // for meas folder
    public static bool PrepareIDsForCloud(this MeasFolder measFolder, OceanNextDbContext dbContext)
    {
        // Each set reference has to be mapped: the room to its CloudID, the parent folder to its
        // CloudID or a virtual folder. One unmapped reference gives false, even when the other maps.
        bool result = false;
        if (measFolder.RoomId != null)
        {
            if (measFolder.RoomId != Guid.Empty)
            {
                Room? room = dbContext.Room.FirstOrDefault(x => x.Id == measFolder.RoomId);
                if (room != null)
                {
                    if (room.CloudID != null)
                    {
                        measFolder.RoomId = room.CloudID.Value;
                        result = true;
                    }
                }
                // Returning here skips the parent folder, which keeps its local Id.
                if (!result) return false;
            }
        }
        if (measFolder.ParentFolderId != Guid.Empty)
        {
            MeasFolder? parentMeasFolder = dbContext.MeasFolder.FirstOrDefault(x => x.Id == measFolder.ParentFolderId);
            // A parent row without a CloudID is handled like a missing one. It falls to the
            // virtual folder check, which fails unless the same Id is also a virtual folder.
            if (parentMeasFolder != null && parentMeasFolder.CloudID != null)
            {
                measFolder.ParentFolderId = parentMeasFolder.CloudID.Value;
                result = true;
            }
            else
            {
                if (dbContext.VirtualFolder.FirstOrDefault(x => x.Id == measFolder.ParentFolderId) != null)
                {
                    result = true;
                }
                else
                {
                    return false;
                }
            }

        }

        // A folder with neither a room (null or empty) nor a parent folder is accepted as top level.
        if ((measFolder.RoomId == null || measFolder.RoomId == Guid.Empty) && measFolder.ParentFolderId == Guid.Empty) result = true;
        return result;
    }

    // for reportTemplate
    public static bool PrepareIDsForCloud(this ReportTemplate reportTemplate, OceanNextDbContext dbContext)
    {
        // FolderId becomes the folder's CloudID. There is no VirtualFolder lookup here, so a
        // FolderId not found among report template folders, or found without a CloudID, gives
        // false unless it is empty.
        ReportTemplateFolder? folder = dbContext.ReportTemplateFolder.FirstOrDefault(x => x.Id == reportTemplate.FolderId);
        bool result = false;
        if (folder != null)
        {
            if (folder.CloudID != null)
            {
                reportTemplate.FolderId = folder.CloudID.Value;
                result = true;
            }
        }

        if (reportTemplate.FolderId == Guid.Empty)
        {
            result = true;
        }
        return result;
    }

    // for reportTemplateFolder
    public static bool PrepareIDsForCloud(this ReportTemplateFolder reportTemplateFolder, OceanNextDbContext dbContext)
    {
        // Same rule for the parent folder: it is mapped to its CloudID or accepted when empty. A
        // parent without a CloudID gives false.
        ReportTemplateFolder? parentFolder = dbContext.ReportTemplateFolder.FirstOrDefault(x => x.Id == reportTemplateFolder.ParentFolderId);
        bool result = false;
        if (parentFolder != null)
        {
            if (parentFolder.CloudID != null)
            {
                reportTemplateFolder.ParentFolderId = parentFolder.CloudID.Value;
                result = true;
            }
        }

        if (reportTemplateFolder.ParentFolderId == Guid.Empty)
        {
            result = true;
        }
        return result;
    }

    // for room
    public static bool PrepareIDsForCloud(this Room room, OceanNextDbContext dbContext)
    {
        // Same pattern as Dept. DepartmentId becomes the department's CloudID, or the room is
        // accepted when DepartmentId is empty.
        Dept? department = dbContext.Dept.FirstOrDefault(x => x.Id == room.DepartmentId);
        bool result = false;
        if (department != null)
        {
            if (department.CloudID != null)
            {
                room.DepartmentId = department.CloudID.Value;
                result = true;
            }
        }
        if (room.DepartmentId == Guid.Empty)
        {
            result = true;
        }
        return result;
    }

    // for sessionMeas
    public static bool PrepareIDsForCloud(this SessionMeas sessionMeas, OceanNextDbContext dbContext)
    {
        bool result = false;

        // A null or empty RoomId is skipped and left as it is. A set ID that cannot be mapped
        // gives false, even when the folder maps.
        if (sessionMeas.RoomId != null && sessionMeas.RoomId != Guid.Empty)
        {
            Room? room = dbContext.Room.FirstOrDefault(x => x.Id == sessionMeas.RoomId);
            if (room != null)
            {
                if (room.CloudID != null)
                {
                    sessionMeas.RoomId = room.CloudID.Value;
                    result = true;
                }
            }
            // Returning here skips both the folder and the children, so an unsynced room leaves
            // every other ID local.
            if (!result) return false;
        }

        if (sessionMeas.FolderId != null && sessionMeas.FolderId != Guid.Empty)
        {
            MeasFolder? measFolder = dbContext.MeasFolder.FirstOrDefault(x => x.Id == sessionMeas.FolderId);
            // A folder row without a CloudID falls to the virtual folder check below, which fails
            // unless the same Id is a virtual folder.
            if (measFolder != null && measFolder.CloudID != null)
            {
                sessionMeas.FolderId = measFolder.CloudID.Value;
                result = true;
            }
            else
            {
                // A virtual folder ID is kept as it is and counts as resolved. Any other unmapped
                // folder gives false.
                if (dbContext.VirtualFolder.FirstOrDefault(x => x.Id == sessionMeas.FolderId) != null)
                {
                    result = true;
                }
                else
                {
                    return false;
                }
            }
        }

        // prepare children
        foreach (SessionMeasChild sessionMeasChild in sessionMeas.SessionMeasChildren)
        {
            // Child results are not collected. A child whose session has no CloudID keeps its
            // local SessionMeasID, and the result ignores that. Children are reached only when
            // neither the room nor the folder returned false above.
            sessionMeasChild.PrepareIDsForCloud(dbContext);
        }

        // A measurement with neither a room nor a folder (null or empty) is accepted.
        if ((sessionMeas.RoomId == null || sessionMeas.RoomId == Guid.Empty) && (sessionMeas.FolderId == null || sessionMeas.FolderId == Guid.Empty)) result = true;

        return result;
    }

    /// <summary>
    /// Points the child at its session's CloudID. The lookup uses the child's own SessionMeasID,
    /// not the object the caller iterates. Nothing changes when that session is missing or has no
    /// CloudID.
    /// </summary>
    public static void PrepareIDsForCloud(this SessionMeasChild sessionMeasChild, OceanNextDbContext dbContext)
    {
        SessionMeas? sessionMeas = dbContext.SessionMeas.FirstOrDefault(x => x.Id == sessionMeasChild.SessionMeasID);
        if (sessionMeas != null)
        {
            if (sessionMeas.CloudID != null)
            {
                sessionMeasChild.SessionMeasID = sessionMeas.CloudID.Value;
            }
        }
    }

    // for sessionTemplate
    public static bool PrepareIDsForCloud(this SessionTemplate sessionTemplate, OceanNextDbContext dbContext)
    {
        // Unlike the SessionMeas overload, an empty FolderId is not skipped before the lookup, and
        // an unmapped folder does not return early. The children are rewritten either way, and
        // false comes back only afterwards.
        SessionTemplateFolder? folder = dbContext.SessionTemplateFolder.FirstOrDefault(x => x.Id == sessionTemplate.FolderId);
        bool result = false;
        if (folder != null && folder.CloudID != null)
        {
            sessionTemplate.FolderId = folder.CloudID.Value;
            result = true;
        }
        else
        {
            if (dbContext.VirtualFolder.FirstOrDefault(x => x.Id == sessionTemplate.FolderId) != null)
            {
                result = true;
            }
        }

        // prepare children
        foreach (SessionTemplateChild sessionTemplateChild in sessionTemplate.SessionTemplateChildren)
        {
            sessionTemplateChild.PrepareIDsForCloud(dbContext);
        }

        // Checked last, so a template with an empty FolderId gives true even though neither lookup
        // above matched.
        if (sessionTemplate.FolderId == Guid.Empty)
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Same as the SessionMeasChild overload, for SessionTemplateId. The value is rewritten only
    /// when the template exists and has a CloudID.
    /// </summary>
    public static void PrepareIDsForCloud(this SessionTemplateChild sessionTemplateChild, OceanNextDbContext dbContext)
    {
        SessionTemplate? sessionTemplate = dbContext.SessionTemplate.FirstOrDefault(x => x.Id == sessionTemplateChild.SessionTemplateId);
        if (sessionTemplate != null)
        {
            if (sessionTemplate.CloudID != null)
            {
                sessionTemplateChild.SessionTemplateId = sessionTemplate.CloudID.Value;
            }
        }
    }

    // for sessionTemplateFolder
    public static bool PrepareIDsForCloud(this SessionTemplateFolder sessionTemplateFolder, OceanNextDbContext dbContext)
    {
        // ParentFolderId becomes the parent's CloudID, or is kept when it names a virtual folder
        // or is empty. Anything else gives false.
        SessionTemplateFolder? parentFolder = dbContext.SessionTemplateFolder.FirstOrDefault(x => x.Id == sessionTemplateFolder.ParentFolderId);
        bool result = false;

        if (parentFolder != null && parentFolder.CloudID != null)
        {
            sessionTemplateFolder.ParentFolderId = parentFolder.CloudID.Value;
            result = true;
        }
        else
        {
            if (dbContext.VirtualFolder.FirstOrDefault(x => x.Id == sessionTemplateFolder.ParentFolderId) != null)
            {
                result = true;
            }
        }

        if (sessionTemplateFolder.ParentFolderId == Guid.Empty) result = true;

        return result;
    }

    // for userDefEquipment
    public static bool PrepareIDsForCloud(this UserDefEquipment userDefEquipment, OceanNextDbContext dbContext)
    {
        // generator
        Generator? generator = dbContext.Generator.FirstOrDefault(x => x.Id == userDefEquipment.ParentId);
        // Parent records are searched by local Id in a fixed order: generator, tube, parent
        // equipment, room. The first hit with a CloudID rewrites ParentId and returns. A hit
        // without a CloudID does not stop the search; it moves on to the next table. Example:
        // ParentId is the Id of a room with CloudID R and of no generator, tube or equipment row,
        // so ParentId becomes R and the method returns true.
        if (generator != null)
        {
            if (generator.CloudID != null)
            {
                userDefEquipment.ParentId = generator.CloudID.Value;
                return true;
            }
        }

        // tube
        Tube? tube = dbContext.Tube.FirstOrDefault(x => x.Id == userDefEquipment.ParentId);
        if (tube != null)
        {
            if (tube.CloudID != null)
            {
                userDefEquipment.ParentId = tube.CloudID.Value;
                return true;
            }
        }

        // userDefEquipment
        UserDefEquipment? parentUserDefEquipment = dbContext.UserDefEquipment.FirstOrDefault(x => x.Id == userDefEquipment.ParentId);
        if (parentUserDefEquipment != null)
        {
            if (parentUserDefEquipment.CloudID != null)
            {
                userDefEquipment.ParentId = parentUserDefEquipment.CloudID.Value;
                return true;
            }
        }

        // room
        Room? room = dbContext.Room.FirstOrDefault(x => x.Id == userDefEquipment.ParentId);
        if (room != null)
        {
            if (room.CloudID != null)
            {
                userDefEquipment.ParentId = room.CloudID.Value;
                return true;
            }
        }

        // Reached only when no table gave a match with a CloudID, so an empty ParentId is the one
        // remaining case that gives true.
        if (userDefEquipment.ParentId == Guid.Empty)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Dispatcher for the cloud-to-local direction. Each overload below treats the entity's
    /// reference fields as cloud IDs and replaces them with local Ids. userId is passed to every
    /// overload, but only the SessionMeas and SessionTemplate ones read it. Unlisted types give
    /// false.
    /// </summary>
    public static bool PrepareIDsForNext(this IEntity entity, OceanNextDbContext dbContext, Guid userId)
    {
        switch (entity)
        {
            case Facility facility:
                return PrepareIDsForNext(facility, dbContext, userId);
            case Dept department:
                return PrepareIDsForNext(department, dbContext, userId);
            case Generator generator:
                return PrepareIDsForNext(generator, dbContext, userId);
            case Tube tube:
                return PrepareIDsForNext(tube, dbContext, userId);
            case SessionMeas sessionMeas:
                return PrepareIDsForNext(sessionMeas, dbContext, userId);
            case SessionTemplate sessionTemplate:
                return PrepareIDsForNext(sessionTemplate, dbContext, userId);
            case UserDefEquipment userDefEquipment:
                return PrepareIDsForNext(userDefEquipment, dbContext, userId);
            case Room room:
                return PrepareIDsForNext(room, dbContext, userId);
            case MeasFolder measFolder:
                return PrepareIDsForNext(measFolder, dbContext, userId);
            case SessionTemplateFolder sessionTemplateFolder:
                return PrepareIDsForNext(sessionTemplateFolder, dbContext, userId);
            case ReportTemplate reportTemplate:
                return PrepareIDsForNext(reportTemplate, dbContext, userId);
            case ReportTemplateFolder reportTemplateFolder:
                return PrepareIDsForNext(reportTemplateFolder, dbContext, userId);
            default:
                return false;
        }
    }

    // for facility
    public static bool PrepareIDsForNext(this Facility facility, OceanNextDbContext dbContext, Guid userId)
    {
        // If a local facility already has the same CloudID, the incoming object takes its local
        // Id; otherwise Id stays as received. True is returned either way.
        Facility? cloudFacility = dbContext.Facility.FirstOrDefault(x => x.CloudID == facility.CloudID);
        if (cloudFacility != null)
        {
            facility.Id = cloudFacility.Id;
        }
        return true;
    }

    // modify sharedRow to record for Next
    public static SharedRow PrepareIDsForNext(this SharedRow sharedRow, OceanNextDbContext dbContext)
    {
        // Builds a new SharedRow from the listed properties, so the argument is not modified. Any
        // property not listed here keeps its default value in the copy.
        SharedRow sharedRowClone = new()
        {
            SharedRowEntityDeleted = sharedRow.SharedRowEntityDeleted,
            SharedRowCloudUserID = sharedRow.SharedRowCloudUserID,
            SharedRowID = sharedRow.SharedRowID,
            SharedRowLastSyncDateTime = sharedRow.SharedRowLastSyncDateTime,
            SharedRowComment = sharedRow.SharedRowComment,
            SharedRowShareDateTime = sharedRow.SharedRowShareDateTime,
            SharedRowShareStatus = sharedRow.SharedRowShareStatus,
            SharedRowTableCode = sharedRow.SharedRowTableCode,
            SharedRowMessage = sharedRow.SharedRowMessage,
            SharedRowUserEMail = sharedRow.SharedRowUserEMail
        };
        // For measurement shares, SharedRowID is read as a session's CloudID and replaced with the
        // local SessionMeas Id. When no session matches, the cloud ID is kept.
        if (sharedRowClone.SharedRowTableCode == (int)StorageType.MeasComposite)
        {
            SessionMeas? sessionMeas = dbContext.SessionMeas.FirstOrDefault(x => x.CloudID == sharedRowClone.SharedRowID);
            if (sessionMeas != null)
            {
                sharedRowClone.SharedRowID = sessionMeas.Id;
            }
            return sharedRowClone;
        }
        // Template shares get the same treatment against SessionTemplate.
        if (sharedRowClone.SharedRowTableCode == (int)StorageType.Template)
        {
            SessionTemplate? sessionTemplate = dbContext.SessionTemplate.FirstOrDefault(x => x.CloudID.Value == sharedRowClone.SharedRowID);
            if (sessionTemplate != null)
            {
                sharedRowClone.SharedRowID = sessionTemplate.Id;
            }
            return sharedRowClone;
        }
        // Any other table code returns the copy with SharedRowID unchanged.
        return sharedRowClone;
    }

    // for department
    public static bool PrepareIDsForNext(this Dept department, OceanNextDbContext dbContext, Guid userId)
    {
        // The result is true when either the department's own row or its facility is found. So a
        // known department with an unknown FacilityId still returns true, with FacilityId still
        // holding the cloud ID.
        Dept? cloudDepartment = dbContext.Dept.FirstOrDefault(x => x.CloudID == department.CloudID);
        bool result = false;
        if (cloudDepartment != null)
        {
            department.Id = cloudDepartment.Id;
            result = true;
        }
        Facility? facility = dbContext.Facility.FirstOrDefault(x => x.CloudID == department.FacilityId);
        if (facility != null)
        {
            department.FacilityId = facility.Id;
            result = true;
        }
        return result;
    }

    // for generator
    public static bool PrepareIDsForNext(this Generator generator, OceanNextDbContext dbContext, Guid userId)
    {
        // Adopting the local Id does not affect the result; only the room lookup does. This
        // direction has no separate rule for an empty RoomId.
        Generator? cloudGenerator = dbContext.Generator.FirstOrDefault(x => x.CloudID == generator.CloudID);
        if (cloudGenerator != null)
        {
            generator.Id = cloudGenerator.Id;
        }
        Room? room = dbContext.Room.FirstOrDefault(x => x.CloudID == generator.RoomId);
        if (room != null)
        {
            generator.RoomId = room.Id;
            return true;
        }

        return false;
    }

    // for tube
    public static bool PrepareIDsForNext(this Tube tube, OceanNextDbContext dbContext, Guid userId)
    {
        // Same as the Generator overload, with GeneratorId resolved among generators by CloudID.
        Tube? cloudTube = dbContext.Tube.FirstOrDefault(x => x.CloudID == tube.CloudID);
        if (cloudTube != null)
        {
            tube.Id = cloudTube.Id;
        }
        Generator? generator = dbContext.Generator.FirstOrDefault(x => x.CloudID == tube.GeneratorId);
        if (generator != null)
        {
            tube.GeneratorId = generator.Id;
            return true;
        }
        return false;
    }

    // for meas folder
    public static bool PrepareIDsForNext(this MeasFolder measFolder, OceanNextDbContext dbContext, Guid userId)
    {
        bool result = false;
        // Adopts the local Id when a folder with this CloudID exists. Unlike the cloud direction,
        // an unresolved room or parent does not force false. The result is true when any reference
        // resolved or both are empty. Example: the room resolves and the parent folder is unknown
        // and not virtual, so the method returns true with ParentFolderId still holding the cloud
        // ID.
        MeasFolder? cloudMeasFolder = dbContext.MeasFolder.FirstOrDefault(x => x.CloudID == measFolder.CloudID);
        if (cloudMeasFolder != null)
        {
            measFolder.Id = cloudMeasFolder.Id;
        }

        if (measFolder.RoomId != null)
        {
            if (measFolder.RoomId != Guid.Empty)
            {
                Room? room = dbContext.Room.FirstOrDefault(x => x.CloudID == measFolder.RoomId);
                if (room != null)
                {
                    measFolder.RoomId = room.Id;
                    result = true;
                }
            }
        }

        if (measFolder.ParentFolderId != Guid.Empty)
        {
            MeasFolder? parentMeasFolder = dbContext.MeasFolder.FirstOrDefault(x => x.CloudID == measFolder.ParentFolderId);
            if (parentMeasFolder != null)
            {
                measFolder.ParentFolderId = parentMeasFolder.Id;
                result = true;
            }
            else
            {
                // VirtualFolder is matched by Id, not by CloudID, so the received value is
                // compared as it stands and kept when found.
                if (dbContext.VirtualFolder.FirstOrDefault(x => x.Id == measFolder.ParentFolderId) != null)
                {
                    result = true;
                }
            }
        }

        if ((measFolder.RoomId == null || measFolder.RoomId == Guid.Empty) && measFolder.ParentFolderId == Guid.Empty) result = true;

        return result;
    }

    // for reportTemplate
    public static bool PrepareIDsForNext(this ReportTemplate reportTemplate, OceanNextDbContext dbContext, Guid userId)
    {
        // Returns as soon as the folder resolves by CloudID or names a virtual folder. The empty
        // check comes after both lookups, and anything else gives false.
        ReportTemplate? cloudReportTemplate = dbContext.ReportTemplate.FirstOrDefault(x => x.CloudID == reportTemplate.CloudID);
        if (cloudReportTemplate != null)
        {
            reportTemplate.Id = cloudReportTemplate.Id;
        }

        ReportTemplateFolder? parentFolder = dbContext.ReportTemplateFolder.FirstOrDefault(x => x.CloudID == reportTemplate.FolderId);
        if (parentFolder != null)
        {
            reportTemplate.FolderId = parentFolder.Id;
            return true;
        }
        else
        {
            if (dbContext.VirtualFolder.FirstOrDefault(x => x.Id == reportTemplate.FolderId) != null)
            {
                return true;
            }
        }

        if (reportTemplate.FolderId == Guid.Empty)
        {
            return true;
        }

        return false;
    }

    // for reportTemplateFolder
    public static bool PrepareIDsForNext(this ReportTemplateFolder reportTemplateFolder, OceanNextDbContext dbContext, Guid userId)
    {
        // Adopts the local Id, then resolves ParentFolderId by CloudID. It accepts a virtual
        // folder Id or an empty parent in the same order as the ReportTemplate overload.
        ReportTemplateFolder? cloudReportTemplateFolder = dbContext.ReportTemplateFolder.FirstOrDefault(x => x.CloudID == reportTemplateFolder.CloudID);
        if (cloudReportTemplateFolder != null)
        {
            reportTemplateFolder.Id = cloudReportTemplateFolder.Id;
        }

        ReportTemplateFolder? parentReportTemplateFolder = dbContext.ReportTemplateFolder.FirstOrDefault(x => x.CloudID == reportTemplateFolder.ParentFolderId);
        if (parentReportTemplateFolder != null)
        {
            reportTemplateFolder.ParentFolderId = parentReportTemplateFolder.Id;
            return true;
        }
        else
        {
            if (dbContext.VirtualFolder.FirstOrDefault(x => x.Id == reportTemplateFolder.ParentFolderId) != null)
            {
                return true;
            }
        }

        if (reportTemplateFolder.ParentFolderId == Guid.Empty)
        {
            return true;
        }

        return false;
    }

    // for room
    public static bool PrepareIDsForNext(this Room room, OceanNextDbContext dbContext, Guid userId)
    {
        // As with Generator, only the department lookup decides the result; adopting the local Id
        // does not.
        Room? cloudRoom = dbContext.Room.FirstOrDefault(x => x.CloudID == room.CloudID);
        if (cloudRoom != null)
        {
            room.Id = cloudRoom.Id;
        }

        Dept? department = dbContext.Dept.FirstOrDefault(x => x.CloudID == room.DepartmentId);
        if (department != null)
        {
            room.DepartmentId = department.Id;
            return true;
        }
        return false;
    }

    // for sessionMeas
    public static bool PrepareIDsForNext(this SessionMeas sessionMeas, OceanNextDbContext dbContext, Guid userId)
    {
        bool result = false;

        // Adopts the local Id when a session with this CloudID exists.
        SessionMeas? cloudSessionMeas = dbContext.SessionMeas.FirstOrDefault(x => x.CloudID == sessionMeas.CloudID);
        if (cloudSessionMeas != null)
        {
            sessionMeas.Id = cloudSessionMeas.Id;
        }

        // A session owned by another user goes into the shared virtual folder with no room,
        // whatever location it carried. This return comes before the children loop, so the
        // children's SessionMeasID values stay as received.
        if (sessionMeas.OwnerId != userId)
        {
            sessionMeas.RoomId = Guid.Empty;
            sessionMeas.FolderId = VirtualFolders.SharedWithMeFolder;
            return true;
        }

        if (sessionMeas.RoomId != Guid.Empty)
        {
            Room? room = dbContext.Room.FirstOrDefault(x => x.CloudID == sessionMeas.RoomId);
            if (room != null)
            {
                sessionMeas.RoomId = room.Id;
                result = true;
            }
        }

        // A folder that is unresolved and not virtual leaves result as the room step set it. So a
        // resolved room with an unknown folder still gives true.
        if (sessionMeas.FolderId != Guid.Empty)
        {
            MeasFolder? measFolder = dbContext.MeasFolder.FirstOrDefault(x => x.CloudID == sessionMeas.FolderId);
            if (measFolder != null)
            {
                sessionMeas.FolderId = measFolder.Id;
                result = true;
            }
            else
            {
                if (dbContext.VirtualFolder.FirstOrDefault(x => x.Id == sessionMeas.FolderId) != null)
                {
                    result = true;
                }
            }
        }

        // prepare children, wherever the session sits: room, real or virtual folder, or top level
        foreach (SessionMeasChild sessionMeasChild in sessionMeas.SessionMeasChildren)
        {
            sessionMeasChild.PrepareIDsForNext(dbContext, userId);
        }

        // Both references empty counts as top level, even when nothing above resolved.
        if (sessionMeas.RoomId == Guid.Empty && sessionMeas.FolderId == Guid.Empty) return true;

        return result;
    }

    /// <summary>
    /// Maps the child's SessionMeasID from a CloudID to a local Id when a match is found. Returns
    /// true whatever the lookup gives.
    /// </summary>
    public static bool PrepareIDsForNext(this SessionMeasChild sessionMeasChild, OceanNextDbContext dbContext, Guid userId)
    {
        SessionMeas? sessionMeas = dbContext.SessionMeas.FirstOrDefault(x => x.CloudID == sessionMeasChild.SessionMeasID);
        if (sessionMeas != null)
        {
            sessionMeasChild.SessionMeasID = sessionMeas.Id;
        }

        return true;
    }

    // for sessionTemplate
    public static bool PrepareIDsForNext(this SessionTemplate sessionTemplate, OceanNextDbContext dbContext, Guid userId)
    {
        SessionTemplate? cloudSessionTemplate = dbContext.SessionTemplate.FirstOrDefault(x => x.CloudID == sessionTemplate.CloudID);
        bool result = false;

        if (cloudSessionTemplate != null)
        {
            sessionTemplate.Id = cloudSessionTemplate.Id;
        }

        // Same ownership rule as SessionMeas. The template goes to the shared virtual folder, true
        // is returned, and the children stay as received.
        if (sessionTemplate.OwnerId != userId)
        {
            sessionTemplate.FolderId = VirtualFolders.SharedWithMeFolder;
            return true;
        }

        // The folder is resolved by CloudID or accepted as a virtual folder Id. An unknown folder
        // leaves result false, but the children are still mapped below.
        SessionTemplateFolder? folder = dbContext.SessionTemplateFolder.FirstOrDefault(x => x.CloudID == sessionTemplate.FolderId);
        if (folder != null)
        {
            sessionTemplate.FolderId = folder.Id;
            result = true;
        }
        else
        {
            if (dbContext.VirtualFolder.FirstOrDefault(x => x.Id == sessionTemplate.FolderId) != null)
            {
                result = true;
            }
        }

        // prepare children
        foreach (SessionTemplateChild sessionTemplateChild in sessionTemplate.SessionTemplateChildren)
        {
            sessionTemplateChild.PrepareIDsForNext(dbContext, userId);
        }

        // An empty FolderId gives true even when neither lookup matched.
        if (sessionTemplate.FolderId == Guid.Empty)
        {
            return true;
        }

        return result;
    }

    public static bool PrepareIDsForNext(this SessionTemplateChild sessionTemplateChild, OceanNextDbContext dbContext, Guid userId)
    {
        // Same as the SessionMeasChild overload, for SessionTemplateId. Returns true whatever the
        // lookup gives.
        SessionTemplate? sessionTemplate = dbContext.SessionTemplate.FirstOrDefault(x => x.CloudID == sessionTemplateChild.SessionTemplateId);
        if (sessionTemplate != null)
        {
            sessionTemplateChild.SessionTemplateId = sessionTemplate.Id;
        }

        return true;
    }

    // for sessionTemplateFolder
    public static bool PrepareIDsForNext(this SessionTemplateFolder sessionTemplateFolder, OceanNextDbContext dbContext, Guid userId)
    {
        // Adopts the local Id, then resolves ParentFolderId by CloudID. Virtual folder Ids and an
        // empty parent are accepted.
        SessionTemplateFolder? cloudSessionTemplateFolder = dbContext.SessionTemplateFolder.FirstOrDefault(x => x.CloudID == sessionTemplateFolder.CloudID);
        bool result = false;

        if (cloudSessionTemplateFolder != null)
        {
            sessionTemplateFolder.Id = cloudSessionTemplateFolder.Id;
        }

        SessionTemplateFolder? parentFolder = dbContext.SessionTemplateFolder.FirstOrDefault(x => x.CloudID == sessionTemplateFolder.ParentFolderId);
        if (parentFolder != null)
        {
            sessionTemplateFolder.ParentFolderId = parentFolder.Id;
            result = true;
        }
        else
        {
            if (dbContext.VirtualFolder.FirstOrDefault(x => x.Id == sessionTemplateFolder.ParentFolderId) != null)
            {
                result = true;
            }
        }

        if (sessionTemplateFolder.ParentFolderId == Guid.Empty) result = true;
        return result;
    }

    // for userDefEquipment
    public static bool PrepareIDsForNext(this UserDefEquipment userDefEquipment, OceanNextDbContext dbContext, Guid userId)
    {
        // Adopts the local Id when equipment with this CloudID exists. Whether that happens does
        // not change the result.
        UserDefEquipment? cloudUserDefEquipment = dbContext.UserDefEquipment.FirstOrDefault(x => x.CloudID == userDefEquipment.CloudID);
        bool result = false;

        if (cloudUserDefEquipment != null)
        {
            userDefEquipment.Id = cloudUserDefEquipment.Id;
        }

        // Unlike the cloud direction, the four lookups do not stop at the first hit, except the
        // room one. Each reads ParentId as the steps before it left it. After a generator match,
        // the tube, equipment and room lookups compare CloudIDs against a value that is now a
        // local Id.
        Generator? generator = dbContext.Generator.FirstOrDefault(x => x.CloudID == userDefEquipment.ParentId);
        if (generator != null)
        {
            userDefEquipment.ParentId = generator.Id;
            result = true;
        }
        Tube? tube = dbContext.Tube.FirstOrDefault(x => x.CloudID == userDefEquipment.ParentId);
        if (tube != null)
        {
            userDefEquipment.ParentId = tube.Id;
            result = true;
        }
        UserDefEquipment? parentUserDefEquipment = dbContext.UserDefEquipment.FirstOrDefault(x => x.CloudID == userDefEquipment.ParentId);
        if (parentUserDefEquipment != null)
        {
            userDefEquipment.ParentId = parentUserDefEquipment.Id;
            result = true;
        }
        // A room match returns at once. A match at any earlier step gives true through result at
        // the end.
        Room? room = dbContext.Room.FirstOrDefault(x => x.CloudID == userDefEquipment.ParentId);
        if (room != null)
        {
            userDefEquipment.ParentId = room.Id;
            return true;
        }

        // False when no table matched, including when ParentId is empty, since this direction has
        // no empty-parent rule.
        return result;
    }
}
