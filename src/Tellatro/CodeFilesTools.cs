/*
 * Runs public static methods from a user-compiled code file, found by its numeric ID in the
 * session's core module. The code file's Namespace and Identifier form a class name, which is
 * looked up in the session's assembly cache for the file's project, and that class's own public
 * static methods are listed by reflection. Each failure (missing file, class or method) goes
 * through handleNull, which may log, throw, or do neither; callers that don't throw get null or an
 * empty array.
 */
using Soneta.Business;
using Soneta.Business.Compiler;
using Soneta.Core;
using System;
using System.Linq;
using System.Reflection;

namespace telverio.EcommerceSync.UI.Models.Tellatro;

public static class CodeFilesTools
{
    public static T InvokeMethod<T>(Session session, int codeFileId, string methodName, object[] methodParams, bool isThrowException = false)
    {
        var method = getMethod(session, codeFileId, methodName, isThrowException);
        // The target is null because only static methods are collected; methodParams must match
        // the chosen method's signature.
        return (T)method?.Invoke(null, methodParams);
    }

    public static string[] GetMethodsNames(Session session, int codeFileId)
    {
        // Logging and throwing are both off, so a missing file or class yields an empty array;
        // overloads give repeated names.
        return getMethods(session, codeFileId, false, false, out _, out _)
            .OrderBy(m => m.Name)
            .Select(m => m.Name)
            .ToArray();
    }

    private static MethodInfo[] getMethods(Session session, int codeFileId, bool isLog, bool isThrowException, out CodeFile codeFile, out Type type)
    {
        // Not logged here, but a null file leaves type null below, which logs when isLog is set.
        codeFile = getCodeFile(session, codeFileId, false, isThrowException);

        var className = $@"{codeFile?.Namespace}.{codeFile?.Identifier}";
        type = codeFile?.Session.AssemblyCache.GetType(codeFile.GetProject(), className);
        if (type == null)
        {
            var error = $@"Błąd dodatkowego kodu do kompilacji '{codeFile?.Name} [ID: {codeFile?.ID}]': Nie znaleziono klasy '{className}'.";
            handleNull(error, isLog, isThrowException);
        }
        // DeclaredOnly leaves out methods inherited from base classes.
        return type?.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Static) ?? [];
    }

    private static MethodInfo getMethod(Session session, int codeFileId, string methodName, bool isThrowException)
    {
        var methods = getMethods(session, codeFileId, true, isThrowException, out var codeFile, out var type);
        // With overloads, the first match in reflection order wins.
        var method = methods.Where(m => m.Name == methodName).FirstOrDefault();
        if (method == null)
        {
            var error = $@"Błąd dodatkowego kodu do kompilacji '{codeFile?.Name} [ID: {codeFileId}]'. Nie znaleziono żadnej statycznej metody w klasie '{type?.Name}' o nazwie '{methodName}'.";
            handleNull(error, true, isThrowException);
            return null;
        }
        return method;
    }

    private static CodeFile getCodeFile(Session session, int codeFileId, bool isLog, bool isThrowException)
    {
        var core = CoreModule.GetInstance(session);
        CodeFile codeFile = null;
        try
        {
            // Lookup exceptions are swallowed, so an unknown ID becomes null.
            codeFile = core.CodeFiles[codeFileId];
        }
        catch { }

        if (codeFile == null)
        {
            var error = $@"Nie znaleziono dodatkowego kodu do kompilacji  o ID '{codeFileId}'.";
            handleNull(error, isLog, isThrowException);
        }

        return codeFile;
    }

    private static void handleNull(string msg, bool isLog, bool isThrowException)
    {
        // Logging comes first so the message is saved even when an exception follows.
        if (isLog)
            Tools.ToolsModel.SaveTellatroLog(msg);

        if (isThrowException)
            throw new Exceptions.ExceptionWithoutStack(msg);
    }
}
