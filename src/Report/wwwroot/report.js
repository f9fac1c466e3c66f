// The app's JavaScript, called by PrimaryPage.
window.report = {
	// The text of the file chosen in the file input, or null when none is chosen.
	readFile: input => input.files.length ? input.files[0].text() : null,
	// Saves an image of the element with the given id as a PNG download (html2canvas draws it).
	saveImage: (id, fileName) => html2canvas(document.getElementById(id)).then(canvas => {
		const link = document.createElement("a");
		link.href = canvas.toDataURL("image/png");
		link.download = fileName;
		link.click();
	})
};
