@echo off
rem Registers again the update task of the user given as %1 from %APPDATA%\SchTask.xml.
schtasks /Create /F /TN "Minelix OrCAD and Allegro Updates_%~1" /XML "%APPDATA%\SchTask.xml"
