// Stands in for BlazorPro.BlazorSize's resize listener script: reports the window size now and after each resize.
export function listenForResize(dotNetRef) {
    let timer;
    const report = () => dotNetRef.invokeMethodAsync("RaiseOnResized", { width: window.innerWidth, height: window.innerHeight });
    window.addEventListener("resize", () => { clearTimeout(timer); timer = setTimeout(report, 100); });
    report();
}
